namespace Analyzer.Utilities.FlowAnalysis.Analysis.PropertySetAnalysis
{
    /// <summary>
    /// Evaluation result in context of <see cref="PropertySetAbstractValueKind"/>
    /// </summary>
    internal enum HazardousUsageEvaluationResult
    {
        /// <summary>
        /// This evaluation result is not an issue.
        /// </summary>
        Unflagged = 0,

        /// <summary>
        /// This evaluation result may be an issue.
        /// </summary>
        MaybeFlagged = 1,

        /// <summary>
        /// This evaluation result is an issue.
        /// </summary>
        Flagged = 2
    }
}
