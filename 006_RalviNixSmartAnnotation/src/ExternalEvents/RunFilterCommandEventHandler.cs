/*
 * Opens Revit's Filters dialog from outside an API context. The constructor registers the handler
 * with a new ExternalEvent, Raise queues it, and Revit later calls Execute, which posts the
 * Filters command. Dispose releases the event.
 */
using Autodesk.Revit.UI;
using System;

namespace RalviNix.SmartAnnotation.ExternalEvents
{
    public class RunFilterCommandEventHandler : IExternalEventHandler, IDisposable
    {
        private readonly ExternalEvent ExternalEvent;
        public RunFilterCommandEventHandler()
        {
            ExternalEvent = ExternalEvent.Create(this);
        }

        public void Raise()
        {
            ExternalEvent.Raise();
        }

        UIApplication uiApp;
        public void Execute(UIApplication app)
        {
            uiApp = app;
            // PostCommand only queues the command, which runs after Execute returns.
            uiApp.ActiveUIDocument.Application.PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.Filters));
        }

        public string GetName()
        {
            return "Filter External Event";
        }

        public void Dispose()
        {
            ExternalEvent.Dispose();
        }
    }
}
