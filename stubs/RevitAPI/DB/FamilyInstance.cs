// Stand-in for Revit's Autodesk.Revit.DB.FamilyInstance: a placed family instance.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        public FamilyInstance()
        {
            MEPModel = new MEPModel(this);
        }

        public FamilySymbol Symbol { get; set; }
        public Element Host { get; set; }
        public Element SuperComponent { get; set; }
        public MEPModel MEPModel { get; set; }
        public XYZ FacingOrientation { get; set; } = XYZ.BasisY;
        public XYZ HandOrientation { get; set; } = XYZ.BasisX;
        public List<ElementId> SubComponentIds { get; } = new List<ElementId>();
        public ICollection<ElementId> GetSubComponentIds() => SubComponentIds;
        public Transform GetTransform()
        {
            var transform = Transform.Identity;
            transform.Origin = (Location as LocationPoint)?.Point ?? XYZ.Zero;
            transform.BasisX = HandOrientation;
            transform.BasisY = FacingOrientation;
            transform.BasisZ = HandOrientation.CrossProduct(FacingOrientation);
            return transform;
        }

        public Dictionary<FamilyInstanceReferenceType, List<Reference>> ReferencesByType { get; } = new Dictionary<FamilyInstanceReferenceType, List<Reference>>();
        /// <summary>
        /// Same as GetTransform here; Revit's total transform also includes the symbol's own
        /// transform.
        /// </summary>
        public Transform GetTotalTransform() => GetTransform();
        public IList<Reference> GetReferences(FamilyInstanceReferenceType referenceType) =>
            ReferencesByType.TryGetValue(referenceType, out var references) ? references : new List<Reference>();
    }
}
