// Stand-in for Revit's Autodesk.Revit.UI.Selection.Selection: answers what the host set.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private ICollection<ElementId> _ids = new List<ElementId>();

        /// <summary>What a pick answers: the element the host set, if the filter allows it; else the pick is cancelled.</summary>
        public Element PickAnswer { get; set; }

        public ICollection<ElementId> GetElementIds() => _ids.ToList();

        public void SetElementIds(ICollection<ElementId> ids) => _ids = ids.ToList();

        public Reference PickObject(ObjectType objectType, ISelectionFilter filter, string statusPrompt)
        {
            if (PickAnswer == null || (filter != null && !filter.AllowElement(PickAnswer)))
                throw new Exceptions.OperationCanceledException(statusPrompt);
            return new Reference(PickAnswer);
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter filter) => PickObject(objectType, filter, string.Empty);
    }
}
