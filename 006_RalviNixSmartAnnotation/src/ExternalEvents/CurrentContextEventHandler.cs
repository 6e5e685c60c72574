/*
 * Runs a callback at once with the stored UIApplication and returns an already completed task so
 * callers can await it. A null action is skipped.
 */
using Autodesk.Revit.UI;
using System.Threading.Tasks;

namespace RalviNix.SmartAnnotation.ExternalEvents
{
    internal class CurrentContextEventHandler : IBackgroundEventHandler
    {
        private readonly UIApplication _application;

        public CurrentContextEventHandler(UIApplication application)
        {
            _application = application;
        }

        public Task Execute(Action<UIApplication> action)
        {
            action?.Invoke(_application);

            return Task.CompletedTask;
        }
    }
}
