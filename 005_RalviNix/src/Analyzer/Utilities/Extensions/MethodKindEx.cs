namespace Analyzer.Utilities.Extensions
{
    using Microsoft.CodeAnalysis;

    /// <summary>
    /// This extension class to provide methods for MethodKind with supported releases.
    /// </summary>
    internal static class MethodKindEx
    {
        /// <summary>Represents a named local function.</summary>
        public const MethodKind LocalFunction = MethodKind.LocalFunction;

        /// <summary>
        /// This constant is used to compile-time check whether the <see cref="MethodKind"/> enum
        /// contains <see cref="MethodKind.LocalFunction"/> enum field with the expected value.
        /// </summary>
        private const uint LocalFunctionValueAssertion1 = (uint)MethodKind.LocalFunction - /* MethodKind.LocalFunction */ 17;

        /// <summary>
        /// This constant is used to compile-time check whether the <see cref="MethodKind"/> enum
        /// contains <see cref="MethodKind.LocalFunction"/> enum field with the expected value.
        /// </summary>
        private const uint LocalFunctionValueAssertion2 = (uint)(((MethodKind.LocalFunction == /* MethodKind.LocalFunction */ (MethodKind)17) ? 0 : -1) >> 32);
    }
}
