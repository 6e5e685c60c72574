using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Newtonsoft.Json.Linq;
using Autodesk.Revit.DB.Plumbing;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Managers.PreferredLocationCalculators;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Models.ProgressHandler;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.ViewModels;
using Serilog;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests
{
    /// <summary>
    /// The lite pipeline beneath the points where it first reads a hidden string table
    /// (TaggingService's progress title, AnnotationArranger's transaction names, JsonModel's defaults).
    /// </summary>
    public class PipelineTests
    {
        [Fact]
        public void Tags_are_created_for_the_elements_of_a_run()
        {
            var model = new PipeModel();
            var a = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var b = model.Pipe(new XYZ(10, 0, 0), new XYZ(20, 0, 0));

            // GraphRunBuilder and TagBuilder.AddNewTag first read ElementTypeRepository.MechanicalElementsList, whose
            // DimensionReferenceModel reads ja.wn: the elements are tagged beneath, through TagBuilder's element branch.
            var builder = new TagBuilder(model.View, model.Document, Log.Logger);
            var addElementTag = typeof(TagBuilder).GetMethod("AddElementTag", BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(Element), typeof(ElementId), typeof(TagOrientation), typeof(XYZ), typeof(FamilySymbol) }, null);
            var tags = new[] { a, b }.Select(e => (IndependentTag)addElementTag.Invoke(builder, new object[] { e, ElementId.InvalidElementId, TagOrientation.Horizontal, XYZ.Zero, model.TagType })).ToList();

            Assert.Equal(new[] { a.Id, b.Id }, tags.Select(t => t.GetTaggedLocalElementIds().Single()));
            Assert.All(tags, t => Assert.Equal(model.TagType.Id, t.GetTypeId()));
        }

        [Fact]
        public void A_dimension_is_created_between_two_elements_of_a_run()
        {
            var model = new PipeModel();
            var a = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var b = model.Pipe(new XYZ(0, 4, 0), new XYZ(10, 4, 0));
            // DimensionBuilder's constructor makes an ElementReferencesService, which lists every type of the add-in
            // (WPF types do not load under Mono) and whose reference models read ja.wn: the builder is used without it.
            var builder = Without<DimensionBuilder>(("_document", model.Document), ("_view", model.View), ("_logger", Log.Logger));

            var dimension = builder.CreateDimension(new ElementReference(new Reference(a), a), new ElementReference(new Reference(b), b), 0, XYZ.BasisY);

            Assert.Equal(model.View.Id, dimension.OwnerViewId);
            Assert.Equal(new[] { a.Id, b.Id }, dimension.References.Cast<Reference>().Select(r => r.ElementId));
        }

        [Fact]
        public void A_dimension_job_takes_straight_runs_and_a_tag_job_runs_through_turns()
        {
            var model = new PipeModel();
            var ids = new[] { model.Pipe(XYZ.Zero, new XYZ(10, 0, 0)), model.Pipe(new XYZ(10, 0, 0), new XYZ(10, 10, 0)) }.Select(p => new LinkElementId(p.Id)).ToList();
            // GraphRunBuilder's graph service reads ElementTypeRepository's categories (ja.wn) when built: it is made without them.
            var graphs = Without<ElementGraphService>(("_document", model.Document), ("_view", model.View), ("_alignmentCalculator", new AlignmentCalculator(model.View, model.Document)));
            var builder = Without<GraphRunBuilder>(("_elementGraphService", graphs));

            Assert.Equal(new[] { 1, 1 }, builder.BuildGraphRun(AnnotationJobAction.DimensionAndArrange, ids).Select(r => r.Nodes.Count));
            Assert.Equal(new[] { 2 }, builder.BuildGraphRun(AnnotationJobAction.TagAndArrange, ids).Select(r => r.Nodes.Count));
        }

        [Fact]
        public void A_tag_is_moved_by_the_offset_the_inference_program_answers()
        {
            var model = new PipeModel();
            var tag = model.Tag(model.Pipe(XYZ.Zero, new XYZ(10, 0, 0)), "DN15");
            var result = new JObject { ["Type"] = "Tag", ["ElementId"] = tag.Id.Value, ["IsDifference"] = true, ["Dx"] = 2.0, ["Dy"] = -1.0, ["Dz"] = 0.0 }.ToObject<TagArrangementResult>();
            // MoveTags names its transaction from ja.wn and SetTagLeader reads ElementTypeRepository (ja.wn): the result
            // is applied beneath them, by the method that moves the tag; the constructor is left out as above.
            var arranger = Without<AnnotationArranger>(("_document", model.Document), ("_activeView", model.View), ("_logger", Log.Logger));
            typeof(AnnotationArranger).GetMethod("MoveTagToPreferredLocation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(arranger, new object[] { result, tag.ProxyTag() });

            Assert.Equal(new[] { 7.0, -1.0 }, new[] { tag.TagHeadPosition.X, tag.TagHeadPosition.Y });
        }

        [Fact]
        public void A_mesh_with_one_normal_per_face_is_exported_as_its_outline()
        {
            var model = new PipeModel();
            var pipe = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var context = new ExportContext3D(model.Document, model.View, new Element[] { pipe }, CancellationToken.None);
            var points = new[] { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 1, 0), new XYZ(0, 1, 0) };

            context.OnElementBegin(pipe.Id);
            context.OnPolymesh(new PolymeshTopology(points, new[] { XYZ.BasisZ }, new[] { new PolymeshFacet(0, 1, 2), new PolymeshFacet(0, 2, 3) }, DistributionOfNormals.OnePerFace));
            context.OnElementEnd(pipe.Id);
            context.Finish();

            Assert.Equal(4, context.ElementsRenderResult[pipe].LineSegments.Count);
        }

        [Fact]
        public void The_edges_of_a_pipe_insulation_are_exported_in_a_2D_view()
        {
            var model = new PipeModel();
            var pipe = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var insulation = model.Document.Add(new PipeInsulation { HostElementId = pipe.Id });
            var context = new ExportContext2D(model.Document, model.View, CancellationToken.None);

            context.OnElementBegin2D(new ElementNode(model.Document, insulation.Id));
            context.OnFaceEdge2D(new FaceEdgeNode(new Edge(Line.CreateBound(new XYZ(0, 0.5, 0), new XYZ(10, 0.5, 0)))));
            context.OnElementEnd2D(null);
            context.Finish();

            Assert.Single(context.ElementsRenderResult[insulation].LineSegments);
        }

        [Fact]
        public void A_texts_box_extends_from_its_anchor_the_way_its_alignment_says()
        {
            var model = new PipeModel();
            var pipe = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var context = new ExportContext2D(model.Document, model.View, CancellationToken.None);

            context.OnElementBegin2D(new ElementNode(model.Document, pipe.Id));
            foreach (var alignment in new[] { VerticalTextAlignment.Bottom, VerticalTextAlignment.Top, VerticalTextAlignment.Middle })
                context.OnText(new TextNode { Width = 2, Height = 1, VerticalAlignment = alignment });

            var boxes = context.ElementTexts[pipe].Select(t => t.BoundingBox).ToList();
            Assert.Equal(new[] { (0.0, 1.0), (-1.0, 0.0), (-0.5, 0.5) }, boxes.Select(b => (b.Min.Y, b.Max.Y)));
        }

        [Fact]
        public async Task A_graph_build_that_fails_on_an_element_ends_with_the_error_instead_of_waiting_forever()
        {
            var model = new PipeModel();
            var pipe = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            model.Document.Delete(pipe.Id);
            // Graph's constructor reads its setting template (ja.wn): the graph is built without it, its selection
            // holding the pipe deleted since, which the build cannot read.
            var graph = Without<Graph>(("_document", model.Document), ("_view", model.View), ("_progressHandler", new DummyProgressHandler()),
                ("_selectedElements", new HashSet<ElementId> { pipe.Id }), ("_lockObject", new ReaderWriterLockSlim()), ("_allNodes", new List<Node>()));
            var build = typeof(Graph).GetMethod("BuildGraphFromSelectedElements", BindingFlags.NonPublic | BindingFlags.Instance);

            var run = Task.Run(() => Record.Exception(() => build.Invoke(graph, null)));

            Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.NotNull(await run);
        }

        [Fact]
        public void Duct_numbers_keep_the_width_of_a_start_number_with_leading_zeros()
        {
            var model = new PipeModel();
            var duct = model.Document.Add(new Duct { Name = "Duct", Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            // DuctNumberingManager's constructor reads the types to number from ElementTypeRepository (ja.wn): the
            // settings are given here, the duct's type selected, and the counter restored from "0010" as Run does.
            var settings = new DuctNumberingSetting.DuctNumberingSettingModel { NumberingPrefix = "D-", NumberingStartWith = "0010", NumberingSuffix = "" };
            var manager = Without<DuctNumberingManager>(("_doc", model.Document), ("_settings", settings), ("_counterValue", 10),
                ("_elementTypesLoockup", new[] { duct.GetTypeId() }.ToLookup(id => id.IntegerValue, id => (ElementTypeSelect)null)));
            var getNumbers = typeof(DuctNumberingManager).GetMethod("GetNumbers", BindingFlags.NonPublic | BindingFlags.Instance);

            var numbers = (List<DuctNumberingManager.ElementNumber>)getNumbers.Invoke(manager, new object[] { new Node(duct.Id) });

            Assert.Equal("D-0010", numbers.Single().Number);
        }

        [Fact]
        public void A_flex_duct_tag_point_lies_the_offset_along_the_duct_from_its_terminal()
        {
            var model = new PipeModel();
            var flex = model.Document.Add(new FlexDuct { Category = new Category(BuiltInCategory.OST_FlexDuctCurves),
                Location = new LocationCurve(new HermiteSpline(new[] { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(20, 0, 0) })) });
            var terminal = model.Document.Add(new FamilyInstance { Category = new Category(BuiltInCategory.OST_DuctTerminal) });
            flex.ConnectorManager.Add(XYZ.Zero).ConnectTo(terminal.MEPModel.ConnectorManager.Add(XYZ.Zero));
            flex.ConnectorManager.Add(new XYZ(20, 0, 0));

            var point = new FlexDuctPreferredLocationCalculator(model.Document).CalculatePreferredLocation(flex, 2, TagHelperPointId.CUSTOM_FLEX_TERMINAL);

            Assert.Equal(new[] { 2.0, 0.0 }, new[] { Math.Round(point.X, 9), Math.Round(point.Y, 9) });
        }

        /// <summary>An object of the add-in built without its constructor, its fields set as the constructor sets them.</summary>
        private static T Without<T>(params (string Field, object Value)[] fields)
        {
            var instance = (T)FormatterServices.GetUninitializedObject(typeof(T));
            foreach (var (field, value) in fields)
                typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(instance, value);
            return instance;
        }

        /// <summary>
        /// SanoInferenceService starts the program placed in InferenceModels; its reader (ArrangementResultConverter)
        /// stops at its hidden key, so the answer's items are read beneath it, as the converter reads them.
        /// </summary>
        private static JToken[] Answer(string request)
        {
            Record.Exception(() => new SanoInferenceService().RunInferenceAsync(request, CancellationToken.None).GetAwaiter().GetResult());
            return JObject.Parse(File.ReadAllText(request.Replace(".json.gz", ".json.output.json")))["result"].ToArray();
        }

        private static JObject Point(double x, double y) => new JObject { ["X"] = x, ["Y"] = y, ["Z"] = 0.0 };

        /// <summary>A request written where MetadataExtractor writes it and gzipped as it does (GeneralMethods.CompressFile).</summary>
        private static string WriteRequest(JObject request)
        {
            var path = Path.Combine(Path.GetTempPath(), "sano-test-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, request.ToString());
            GeneralMethods.CompressFile(path);
            return path + ".gz";
        }

        [Fact]
        public void A_failing_inference_run_is_reported_with_its_exit_code()
        {
            var request = WriteRequest(new JObject { ["Version"] = "1" });

            var error = Assert.ThrowsAny<Exception>(() => new SanoInferenceService().RunInferenceAsync(request, CancellationToken.None).GetAwaiter().GetResult());

            Assert.EndsWith("1", error.Message);
            Assert.Contains("Elements", error.InnerException.Message);
        }

        [Fact]
        public void The_inference_program_answers_the_request_in_the_form_the_arranger_reads()
        {
            var model = new PipeModel();
            var a = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var b = model.Pipe(new XYZ(0, 4, 0), new XYZ(10, 4, 0));
            JObject Reference(Element e, double y) => new JObject { ["ElementId"] = e.Id.ToString(), ["Reference"] = new Reference(e).ConvertToStableRepresentation(model.Document), ["Origin"] = Point(5, y) };
            // JsonModel's constructor reads App.Resources.StringResources: the request JsonExporter would write is given here.
            var dimension = new JObject { ["SourceReferences"] = new JArray(Reference(a, 0)), ["TargetReference"] = Reference(b, 4), ["Origin"] = Point(3, 0), ["Direction"] = Point(0, 1), ["TextPosition"] = Point(3, 2) };
            var request = WriteRequest(new JObject { ["Elements"] = new JArray(), ["DimensionSets"] = new JArray(new JObject { ["Dimensions"] = new JArray(dimension) }) });

            var result = Answer(request).Single().ToObject<DimensionResult>();

            Assert.Equal(new[] { a.Id.ToString(), b.Id.ToString() }, result.References.Select(r => r.ElementId));
            Assert.Equal(new[] { 0.0, 4.0 }, result.References.Select(r => r.Origin.Y));
            Assert.Equal(2.0, result.TextLocation.Y);
        }
    }
}
