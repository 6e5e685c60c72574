/*
 * Raise takes no input and returns nothing, so callers get no result back.
 */
namespace RalviNix.SmartAnnotation.ExternalEvents
{
    public interface IExternalEvent
    {
        void Raise();
    }
}
