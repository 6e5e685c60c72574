namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    /// <summary>
    /// An abstract value representing the tainted data status.
    /// </summary>
    internal enum TaintedDataAbstractValueKind
    {
        /// <summary>
        /// Data is not tainted.
        /// </summary>
        NotTainted,

        /// <summary>
        /// Data is tainted.
        /// </summary>
        Tainted
    }
}
