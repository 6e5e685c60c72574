using System;
using System.Diagnostics;

namespace RalviNix.SmartAnnotation.ExternalEvents
{
    /// <summary>
    /// Owns the filter-command handler created in the constructor; disposing the toolbox disposes
    /// that handler too.
    /// </summary>
    public class ExternalEventsToolbox :IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly RunFilterCommandEventHandler _filterCommandEvent;
        public RunFilterCommandEventHandler FilterCommandEvent => _filterCommandEvent;
        public ExternalEventsToolbox()
        {
            _filterCommandEvent = new RunFilterCommandEventHandler();
        }
        public void Dispose()
        {
            FilterCommandEvent?.Dispose();
        }
    }
}
