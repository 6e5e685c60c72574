// Stand-in for Revit's Autodesk.Revit.Creation.Document: creation calls add elements to the document.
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
            var instance = new FamilyInstance { Symbol = symbol, Name = symbol?.Name, Category = symbol?.Category, Location = new LocationPoint(location), OwnerViewId = specView?.Id };
            instance.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, StorageType.String));
            return _document.Add(instance);
        }

        public DetailCurve NewDetailCurve(View view, Curve curve) =>
            _document.Add(new DetailCurve { GeometryCurve = curve, Location = new LocationCurve(curve), OwnerViewId = view.Id, Category = new Category(BuiltInCategory.OST_Lines) });
    }
}
