// Stand-in for Revit's Autodesk.Revit.DB.FailureHandlingOptions: how a transaction handles failures.
namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions
    {
        public IFailuresPreprocessor FailuresPreprocessor { get; private set; }
        public bool ClearAfterRollback { get; private set; }
        public bool DelayedMiniWarnings { get; private set; }
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FailuresPreprocessor = preprocessor;
            return this;
        }
        public FailureHandlingOptions SetClearAfterRollback(bool clear)
        {
            ClearAfterRollback = clear;
            return this;
        }
        public FailureHandlingOptions SetDelayedMiniWarnings(bool delayed)
        {
            DelayedMiniWarnings = delayed;
            return this;
        }
    }
}
