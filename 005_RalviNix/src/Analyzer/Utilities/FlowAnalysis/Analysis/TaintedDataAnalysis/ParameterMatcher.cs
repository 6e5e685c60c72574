namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    using Microsoft.CodeAnalysis;

    /// <summary>
    /// Checks if the method parameter matches.
    /// </summary>
    /// <param name="parameter">The method parameter to check.</param>
    /// <param name="wellKnownTypeProvider">The well-known type provider.</param>
    /// <returns>True if the method parameter matches.</returns>
    internal delegate bool ParameterMatcher(IParameterSymbol parameter, WellKnownTypeProvider wellKnownTypeProvider);
}
