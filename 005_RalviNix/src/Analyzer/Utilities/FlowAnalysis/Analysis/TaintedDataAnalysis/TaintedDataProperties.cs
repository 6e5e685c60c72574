namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    /// <summary>
    /// For certain indexers, there is no IPropertyReferenceOperation, so we need to create our own target for such taint sources or propagates.
    /// </summary>
    internal static class TaintedDataProperties
    {
        /// <summary>
        /// The name of the indexer.
        /// </summary>
        public const string IndexerName = "this[]";
    }
}
