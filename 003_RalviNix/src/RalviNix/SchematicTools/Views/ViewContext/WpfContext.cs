/*
 * Wraps a WPF Dispatcher so callers can run actions on the thread that owns it, either waiting for
 * them or queuing them.
 */
using System;
using System.Windows.Threading;

namespace RalviNix.SchematicTools.Views.ViewContext
{
    /// <summary>
    /// Runs work on a window's UI thread.
    /// </summary>
    public class WpfContext : IViewContext
    {
        private readonly Dispatcher _dispatcher;

        public WpfContext(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public bool IsSynchronized => _dispatcher.CheckAccess();

        public void Invoke(Action action)
        {
            // On the owning thread the action runs directly; otherwise Dispatcher.Invoke blocks
            // until the UI thread has run it.
            if (IsSynchronized)
                action();
            else
                _dispatcher.Invoke(action);
        }

        public void BeginInvoke(Action action) => _dispatcher.BeginInvoke(action);
    }
}
