namespace RalviNix.SmartAnnotation.Algorithms.DbScan.Eventing
{
    /// <summary>
    /// Implements IDbscanEventPublisher by dropping every event.
    /// </summary>
    public class EmptyDbscanEventPublisher : IDbscanEventPublisher
    {
        public void Publish<TObj>(TObj @event) { }
    }
}
