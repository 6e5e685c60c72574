namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    using System.Collections.Immutable;
    using Microsoft.CodeAnalysis.FlowAnalysis.DataFlow.PointsToAnalysis;
    using Microsoft.CodeAnalysis.FlowAnalysis.DataFlow.ValueContentAnalysis;

    /// <summary>
    /// Checks if the <see cref="PointsToAbstractValue"/> and <see cref="ValueContentAbstractValue"/> value(s) match a certain condition.
    /// </summary>
    /// <param name="pointsTos">The current <see cref="PointsToAbstractValue"/> value(s) for the current <see cref="IOperation"/> being analyzed.</param>
    /// <param name="valueContents">The current <see cref="ValueContentAbstractValue"/> value(s) for the current <see cref="IOperation"/> being analyzed.</param>
    /// <returns>True if the condition is met.</returns>
    internal delegate bool ValueContentCheck(ImmutableArray<PointsToAbstractValue> pointsTos, ImmutableArray<ValueContentAbstractValue> valueContents);
}
