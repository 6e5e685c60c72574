// Stand-in for the SanoArrangement inference executable (the arrangement model, which can't be rebuilt): reads the
// request 006's MetadataExtractor writes (JsonModel, plain or gzipped) and writes <name>.output.json beside it, an
// AnnotationResponse that keeps every tag, text note and dimension where the request has it.
using System.IO.Compression;
using Newtonsoft.Json.Linq;

namespace SanoArrangement;

internal static class Program
{
    private static int Main(string[] args)
    {
        try
        {
            if (args.Length != 1)
                throw new ArgumentException("usage: SanoArrangement <request.json>");

            var request = ReadRequest(args[0]);
            var response = new JObject
            {
                ["success"] = true,
                ["taskState"] = "Done",
                ["RequestId"] = Path.GetFileNameWithoutExtension(args[0]),
                ["result"] = new JArray(KeepTags(request).Concat(KeepDimensions(request)))
            };

            // SanoInferenceService reads "job.output.json" for "job.json" (or "job.json.gz"), in the same folder.
            var outputPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])),
                Path.GetFileNameWithoutExtension(args[0]) + ".output.json");
            File.WriteAllText(outputPath, response.ToString());
            Console.WriteLine(outputPath);
            return 0;
        }
        catch (Exception exception)
        {
            Console.Error.WriteLine("SanoArrangement: " + exception.Message);
            return 1;
        }
    }

    private static JObject ReadRequest(string path)
    {
        var bytes = File.ReadAllBytes(path);
        Stream stream = new MemoryStream(bytes);
        // A gzip stream starts with 1F 8B, whatever the file's extension.
        if (bytes.Length > 1 && bytes[0] == 0x1F && bytes[1] == 0x8B)
            stream = new GZipStream(stream, CompressionMode.Decompress);

        using var reader = new StreamReader(stream);
        var request = JToken.Parse(reader.ReadToEnd()) as JObject;
        if (request?["Elements"] is not JArray)
            throw new InvalidDataException("the request holds no Elements list: " + path);
        return request;
    }

    /// <summary>
    /// A zero difference leaves each tag's head where it is; its leader end and elbow are given back as the request
    /// has them (NaN where it has none). Text notes and linked annotations are sent pinned: the request marks
    /// linked ones so, and the arranger moves no text notes.
    /// </summary>
    private static IEnumerable<JObject> KeepTags(JObject request)
    {
        foreach (var element in request["Elements"]!.Children<JObject>())
        {
            var type = (string?)element["Type"];
            if (type != "Autodesk.Revit.DB.IndependentTag" && type != "Autodesk.Revit.DB.TextNote") continue;
            // Annotations seen in linked models have no element id of the host document.
            if (!long.TryParse((string?)element["ElementId"], out var elementId)) continue;

            var head = element["LocationPoint"]?["Point"];
            var box = element["BoundingBoxList"]?.FirstOrDefault();
            var leaderEnd = element["TagLeaderEnd"];
            var elbow = element["TagLeaderElbow"];
            yield return new JObject
            {
                ["Type"] = "Tag",
                ["ElementId"] = elementId,
                ["IsDifference"] = true,
                ["Dx"] = 0.0,
                ["Dy"] = 0.0,
                ["Dz"] = 0.0,
                ["CenterX"] = Coordinate(head, "X"),
                ["CenterY"] = Coordinate(head, "Y"),
                ["Obb_a0"] = (double?)box?["Width"] ?? 0,
                ["Obb_a1"] = (double?)box?["Height"] ?? 0,
                ["Leader"] = (bool?)element["TagHasLeader"] ?? false,
                ["AutomaticLeader"] = false,
                ["LeaderEndPointX"] = Coordinate(leaderEnd, "X"),
                ["LeaderEndPointY"] = Coordinate(leaderEnd, "Y"),
                ["LeaderEndPointZ"] = Coordinate(leaderEnd, "Z"),
                ["ElbowPointX"] = Coordinate(elbow, "X"),
                ["ElbowPointY"] = Coordinate(elbow, "Y"),
                ["ElbowPointZ"] = Coordinate(elbow, "Z"),
                ["IsFeasible"] = 0,
                ["Pinned"] = type != "Autodesk.Revit.DB.IndependentTag" || ((bool?)element["Pinned"] ?? false)
            };
        }
    }

    /// <summary>
    /// Existing dimensions come in the Elements list, always pinned, and are answered pinned. The dimensions the
    /// request proposes (DimensionSets) are answered one each, between their first source and their target reference,
    /// with the reference origins laid on the dimension line the request gives and the text where the request has it.
    /// </summary>
    private static IEnumerable<JObject> KeepDimensions(JObject request)
    {
        foreach (var element in request["Elements"]!.Children<JObject>())
        {
            if ((string?)element["Type"] != "Autodesk.Revit.DB.Dimension") continue;
            if (!int.TryParse((string?)element["ElementId"], out var elementId) || elementId <= 0) continue;
            yield return new JObject { ["Type"] = "Dimension", ["ElementId"] = elementId.ToString(), ["Pinned"] = true };
        }

        var dimensions = request["DimensionSets"]?.Children().SelectMany(set => set["Dimensions"]?.Children() ?? []) ?? [];
        foreach (var dimension in dimensions)
        {
            var references = new JArray();
            foreach (var reference in new[] { dimension["SourceReferences"]?.FirstOrDefault(), dimension["TargetReference"] })
            {
                if (reference is not JObject referenceObject) continue;
                var copy = (JObject)referenceObject.DeepClone();
                copy["Origin"] = OntoLine(reference["Origin"], dimension["Origin"], dimension["Direction"]);
                references.Add(copy);
            }

            var result = new JObject
            {
                ["Type"] = "Dimension",
                ["ChainId"] = 0,
                ["TextLocation"] = dimension["TextPosition"]?.DeepClone(),
                ["References"] = references,
                ["DimensionStyleId"] = (int)((long?)dimension["DimensionStyleId"] ?? 0),
                ["Leader"] = false,
                ["Pinned"] = (bool?)dimension["Pinned"] ?? false
            };
            // Without an id of an existing dimension the arranger creates it.
            if (dimension["ElementId"] != null) result["ElementId"] = dimension["ElementId"]!.DeepClone();
            yield return result;
        }
    }

    private static double Coordinate(JToken? point, string axis) => (double?)point?[axis] ?? double.NaN;

    /// <summary>
    /// The point's foot on the line through origin along direction; the point as it is when the line is unknown.
    /// </summary>
    private static JToken? OntoLine(JToken? point, JToken? origin, JToken? direction)
    {
        if (point == null || origin == null || direction == null) return point?.DeepClone();
        string[] axes = ["X", "Y", "Z"];
        var o = axes.Select(a => Coordinate(origin, a)).ToArray();
        var d = axes.Select(a => Coordinate(direction, a)).ToArray();
        var p = axes.Select(a => Coordinate(point, a)).ToArray();
        var length = d.Sum(v => v * v);
        if (!(length > 0)) return point.DeepClone();
        var t = Enumerable.Range(0, 3).Sum(i => (p[i] - o[i]) * d[i]) / length;
        return new JObject { ["X"] = o[0] + d[0] * t, ["Y"] = o[1] + d[1] * t, ["Z"] = o[2] + d[2] * t };
    }
}
