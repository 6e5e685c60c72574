namespace CommandSupport
{
    /// <summary>
    /// Exposes whether cancellation is supported.
    /// </summary>
    internal interface ICancellationSupport
    {
        /// <summary>
        /// True if cancellation is supported.
        /// </summary>
        bool IsCancellationSupported { get; }
    }
}
