// Stand-in for Revit's Autodesk.Revit.UI.Selection.Selection: the current selection; picks answer with what the host set.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// Answers every pick with the references or point set beforehand and ignores the object type,
    /// filter and prompt, where Revit lets the user pick only what the filter allows. PickObject
    /// returns the first preset reference.
    /// </summary>
    public class Selection
    {
        private ICollection<ElementId> _elementIds = new List<ElementId>();
        /// <summary>What the next pick returns (set by the host or a test); an empty pick cancels.</summary>
        public List<Reference> PickedReferences { get; } = new List<Reference>();
        public XYZ PickedPoint { get; set; }
        public ICollection<ElementId> GetElementIds() => _elementIds.ToList();
        public void SetElementIds(ICollection<ElementId> elementIds) => _elementIds = elementIds.ToList();
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            var picked = PickedReferences.ToList();
            if (picked.Count == 0)
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user cancelled the pick.");
            return picked;
        }
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => PickObjects(objectType, selectionFilter, string.Empty);
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);
        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, string.Empty);
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) => PickObjects(objectType, selectionFilter, statusPrompt)[0];
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, string.Empty);
        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);
        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, string.Empty);
        public XYZ PickPoint(string statusPrompt) => PickedPoint ?? throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user cancelled the pick.");

        public XYZ PickPoint() => PickPoint(string.Empty);
    }
}
