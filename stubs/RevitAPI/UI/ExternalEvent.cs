// Stand-in for Revit's Autodesk.Revit.UI.ExternalEvent: runs its handler when raised.
namespace Autodesk.Revit.UI
{
    public class ExternalEvent : IDisposable
    {
        private readonly IExternalEventHandler _handler;
        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }
        /// <summary>The application handed to handlers (the host sets it).</summary>
        public static UIApplication Application { get; set; }
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);
        public ExternalEventRequest Raise()
        {
            _handler.Execute(Application);
            return ExternalEventRequest.Accepted;
        }
        public void Dispose()
        {
        }
    }
}
