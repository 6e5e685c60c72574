// Stand-in for Revit's Autodesk.Revit.UI.ExternalEvent: Raise runs its handler at once on the host's application.
namespace Autodesk.Revit.UI
{
    public class ExternalEvent : IDisposable
    {
        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        /// <summary>The application handlers run on; the host (or a test) sets it.</summary>
        public static UIApplication Application { get; set; }

        public bool IsPending => false;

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
