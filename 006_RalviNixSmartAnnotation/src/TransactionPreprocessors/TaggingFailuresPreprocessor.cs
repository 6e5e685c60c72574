using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.TransactionPreprocessors
{
    /// <summary>
    /// Keeps the tagging transaction from stopping on the host's failure dialogs: warnings are
    /// dropped, errors resolved, and the elements named by any failure are kept in FailedTagIds so
    /// the caller can forget the tags that did not make it.
    /// </summary>
    internal class TaggingFailuresPreprocessor : IFailuresPreprocessor
    {
        public HashSet<ElementId> FailedTagIds { get; } = new HashSet<ElementId>();

        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            var result = FailureProcessingResult.Continue;
            foreach (var failure in failuresAccessor.GetFailureMessages())
            {
                foreach (var id in failure.GetFailingElementIds())
                    FailedTagIds.Add(id);

                if (failure.GetSeverity() == FailureSeverity.Warning)
                {
                    failuresAccessor.DeleteWarning(failure);
                }
                else
                {
                    failuresAccessor.ResolveFailure(failure);
                    result = FailureProcessingResult.ProceedWithCommit;
                }
            }
            return result;
        }
    }
}
