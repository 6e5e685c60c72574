namespace RalviNix.SmartAnnotation.Algorithms.DbScan.Eventing
{
    /// <summary>
    /// Implements IDbscanEventPublisher with no members of its own.
    /// </summary>
    public class EmptyDbscanEventPublisher : IDbscanEventPublisher
    {
    }
}
