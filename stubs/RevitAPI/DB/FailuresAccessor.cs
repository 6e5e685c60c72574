// Stand-in for Revit's Autodesk.Revit.DB.FailuresAccessor: the failures of a transaction.
namespace Autodesk.Revit.DB
{
    public class FailuresAccessor
    {
        public List<FailureMessageAccessor> Messages { get; } = new List<FailureMessageAccessor>();
        public IList<FailureMessageAccessor> GetFailureMessages() => Messages;
        /// <summary>
        /// This removes errors too; Revit deletes only warnings and throws otherwise.
        /// </summary>
        public void DeleteWarning(FailureMessageAccessor failure) => Messages.Remove(failure);
        public void ResolveFailure(FailureMessageAccessor failure) => Messages.Remove(failure);
        public FailureSeverity GetSeverity() => Messages.Count == 0 ? FailureSeverity.None : Messages.Max(m => m.GetSeverity());
    }
}
