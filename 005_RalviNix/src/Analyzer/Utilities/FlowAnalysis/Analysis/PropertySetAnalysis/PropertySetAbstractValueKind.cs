namespace Analyzer.Utilities.FlowAnalysis.Analysis.PropertySetAnalysis
{
    /// <summary>
    /// An abstract value representing the result of analyzing a property set object
    /// to determine its flagged status.
    /// </summary>
    internal enum PropertySetAbstractValueKind
    {
        /// <summary>
        /// Analysis was inconclusive.
        /// </summary>
        Unknown,

        /// <summary>
        /// Analysis determined the property set object to be unflagged.
        /// </summary>
        Unflagged,

        /// <summary>
        /// Analysis determined the property set object to be flagged.
        /// </summary>
        Flagged,

        /// <summary>
        /// Analysis determined the property set object had a property that was not provided a value. 
        /// The property's use may cause an exception to be thrown or otherwise result in unflagged behavior, 
        /// so this is neither Flagged nor Unflagged.
        /// </summary>
        MaybeFlagged,
    }
}
