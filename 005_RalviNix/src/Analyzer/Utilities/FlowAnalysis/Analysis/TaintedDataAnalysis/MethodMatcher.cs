namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    using System.Collections.Immutable;
    using Microsoft.CodeAnalysis.Operations;

    /// <summary>
    /// Checks if the method name and arguments match.
    /// </summary>
    /// <param name="methodName">The method name to check.</param>
    /// <param name="arguments">The method arguments to check.</param>
    /// <returns>True if the method name and arguments match.</returns>
    internal delegate bool MethodMatcher(string methodName, ImmutableArray<IArgumentOperation> arguments);
}
