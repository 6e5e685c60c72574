namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    using System.Collections.Immutable;
    using Microsoft.CodeAnalysis.FlowAnalysis.DataFlow.PointsToAnalysis;

    /// <summary>
    /// Checks if the <see cref="PointsToAbstractValue"/> value(s) match a certain condition.
    /// </summary>
    /// <param name="pointsTos">The current <see cref="PointsToAbstractValue"/> value(s) for the current <see cref="IOperation"/> being analyzed.</param>
    /// <returns>True if the condition is met.</returns>
    internal delegate bool PointsToCheck(ImmutableArray<PointsToAbstractValue> pointsTos);
}
