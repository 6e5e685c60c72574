namespace Analyzer.Utilities.Lightup
{
    using Microsoft.CodeAnalysis;

    /// <summary>
    /// Interface defining a wrapper over <see cref="IOperation"/>.
    /// </summary>
    internal interface IOperationWrapper
    {
        /// <summary>
        /// Gets the underlying IOperation instance being wrapped.
        /// </summary>
        IOperation WrappedOperation { get; }
    }
}
