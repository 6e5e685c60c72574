namespace Analyzer.Utilities.FlowAnalysis.Analysis.PropertySetAnalysis
{
    /// <summary>
    /// Hazardous Usage evaluator kinds.
    /// </summary>
    internal enum HazardousUsageEvaluatorKind
    {
        /// <summary>
        /// Values follow declaration order, so inserting a member renumbers every later one.
        /// </summary>
        Invocation,

        Return,

        Initialization,

        Argument,
    }
}
