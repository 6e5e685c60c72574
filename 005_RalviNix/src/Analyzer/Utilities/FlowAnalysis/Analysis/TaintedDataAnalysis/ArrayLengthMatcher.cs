namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    /// <summary>
    /// Checks if the string array length matches a certain condition.
    /// </summary>
    /// <param name="length">The string array length to check.</param>
    /// <returns>True if the string array length matches.</returns>
    internal delegate bool ArrayLengthMatcher(int length);
}
