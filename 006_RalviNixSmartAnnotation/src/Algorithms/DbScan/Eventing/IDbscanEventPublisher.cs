/*
 * Publish accepts an event object of any type and returns nothing.
 */
namespace RalviNix.SmartAnnotation.Algorithms.DbScan.Eventing
{
    public interface IDbscanEventPublisher
    {
        void Publish<TObj>(TObj @event);
    }

}
