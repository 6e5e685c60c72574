namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    /// <summary>
    /// Some variables are not contained in <see cref="TaintedDataAbstractValue"/> for special use cases.
    /// To deal with them they are given custom names and include . in the name for extra safety to assure they aren't the same as a variable/member name
    /// </summary>
    internal static class TaintedTargetValue
    {
        /// <summary>
        /// Denotes the return value.
        /// </summary>
        public const string Return = ".Return";

        /// <summary>
        /// Denotes the value of `this`.
        /// </summary>
        public const string This = ".This";
    }
}
