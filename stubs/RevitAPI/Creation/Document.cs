// Stand-in for Revit's Autodesk.Revit.Creation.Document: creation calls add the elements they make to the document.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly DB.Document _document;

        public Document(DB.Document document)
        {
            _document = document;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, View specView)
        {
            // Unlike Revit, which rejects a null or inactive symbol, this stub takes either: a
            // null symbol gives an instance with an invalid type id.
            var instance = new FamilyInstance { Symbol = symbol, TypeId = symbol?.Id ?? ElementId.InvalidElementId, Name = symbol?.Name, Category = symbol?.Category, Location = new LocationPoint(location), OwnerViewId = specView?.Id };
            instance.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, StorageType.String));
            return _document.Add(instance);
        }

        public DetailCurve NewDetailCurve(View view, Curve curve) =>
            _document.Add(new DetailCurve { GeometryCurve = curve, Location = new LocationCurve(curve), OwnerViewId = view.Id, Category = new Category(BuiltInCategory.OST_Lines) });

        /// <summary>As in Revit, the curve must lie in the sketch plane.</summary>
        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            var plane = sketchPlane.GetPlane();
            if (new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) }.Any(p => Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) > 1e-9))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The curve is not in the sketch plane.");
            return _document.Add(new ModelCurve { GeometryCurve = curve, SketchPlane = sketchPlane, Location = new LocationCurve(curve), Category = new Category(BuiltInCategory.OST_Lines) });
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) => NewDimension(view, line, references, null);

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            var dimension = new Dimension { OwnerViewId = view.Id, Curve = line, References = references, TypeId = dimensionType?.Id ?? ElementId.InvalidElementId };
            dimension.Category = new Category(BuiltInCategory.OST_Dimensions);
            // Value spans the first to last projected point even with more than two references,
            // where Revit gives no single value for a multi-segment dimension.
            var points = references.Cast<Reference>().Select(r => r.GlobalPoint).Where(p => p != null).Select(p => line.Project(p).XYZPoint).ToList();
            if (points.Count >= 2)
            {
                dimension.Value = points[0].DistanceTo(points[points.Count - 1]);
                dimension.Origin = (points[0] + points[points.Count - 1]) / 2;
                dimension.TextPosition = dimension.Origin;
            }
            return _document.Add(dimension);
        }

        public Autodesk.Revit.DB.Mechanical.SpaceTag NewSpaceTag(Autodesk.Revit.DB.Mechanical.Space space, UV point, View view) =>
            _document.Add(new Autodesk.Revit.DB.Mechanical.SpaceTag { Space = space, OwnerViewId = view.Id, TagHeadPosition = new XYZ(point.U, point.V, 0), Category = new Category(BuiltInCategory.OST_MEPSpaceTags) });

        public Autodesk.Revit.DB.Architecture.RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId) =>
            _document.Add(new Autodesk.Revit.DB.Architecture.RoomTag { TaggedRoomId = roomId, OwnerViewId = viewId, TagHeadPosition = new XYZ(point.U, point.V, 0), Category = new Category(BuiltInCategory.OST_RoomTags) });

        public AreaTag NewAreaTag(ViewPlan view, Area area, UV point) =>
            _document.Add(new AreaTag { Area = area, OwnerViewId = view.Id, TagHeadPosition = new XYZ(point.U, point.V, 0), Category = new Category(BuiltInCategory.OST_AreaTags) });

        /// <summary>
        /// The bend and refPt arguments are ignored here, and the text sits at the leader end.
        /// </summary>
        public SpotDimension NewSpotElevation(View view, Reference reference, XYZ origin, XYZ bend, XYZ end, XYZ refPt, bool hasLeader) =>
            _document.Add(new SpotDimension { OwnerViewId = view.Id, Origin = origin, LeaderEndPosition = end, TextPosition = end, HasLeader = hasLeader, References = Array(reference), Category = new Category(BuiltInCategory.OST_SpotElevations) });

        /// <summary>
        /// The structural type is ignored, no comments parameter is added, and a null symbol throws
        /// a NullReferenceException rather than Revit's argument exception.
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Autodesk.Revit.DB.Structure.StructuralType structuralType) =>
            _document.Add(new FamilyInstance { Symbol = symbol, TypeId = symbol.Id, Location = new LocationPoint(location), Category = symbol.Category });

        private static ReferenceArray Array(Reference reference)
        {
            var array = new ReferenceArray();
            array.Append(reference);
            return array;
        }
    }
}
