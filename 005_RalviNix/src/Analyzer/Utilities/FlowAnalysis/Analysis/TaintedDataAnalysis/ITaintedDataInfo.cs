namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    using System.Collections.Immutable;

    /// <summary>
    /// Information about a tainted data user-defined sink.
    /// </summary>
    internal interface ITaintedDataInfo
    {
        /// <summary>
        /// Full type name of the user-defined sink.
        /// </summary>
        string FullTypeName { get; }

        /// <summary>
        /// Full type names of the types that the tainted data user-defined sink depends on.
        /// </summary>
        ImmutableArray<string> DependencyFullTypeNames { get; }

        /// <summary>
        /// True if the user-defined sink is an interface.
        /// </summary>
        bool IsInterface { get; }

        /// <summary>
        /// True if method and property analysis requires parameter reference analysis.
        /// </summary>
        /// <remarks>
        /// Information about whether a parameter is modified may not be calculated precisely by IOperation analysis.
        /// Enable parameter reference analysis in such cases.
        /// </remarks>
        bool RequiresParameterReferenceAnalysis { get; }

        /// <summary>
        /// True if the tainted data requires value content analysis.
        /// </summary>
        /// <remarks>
        /// If we have value content information about the tainted data, we may suppress some warnings if the data is not likely to be attackable.
        /// </remarks>
        bool RequiresValueContentAnalysis { get; }
    }
}
