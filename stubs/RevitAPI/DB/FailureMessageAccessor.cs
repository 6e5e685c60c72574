// Stand-in for Revit's Autodesk.Revit.DB.FailureMessageAccessor: one failure message.
namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor
    {
        public FailureMessageAccessor(FailureSeverity severity, string description)
        {
            Severity = severity;
            Description = description;
        }
        public FailureSeverity Severity { get; }
        public string Description { get; }
        public List<ElementId> FailingElementIds { get; } = new List<ElementId>();
        public FailureSeverity GetSeverity() => Severity;
        public ICollection<ElementId> GetFailingElementIds() => FailingElementIds;
    }
}
