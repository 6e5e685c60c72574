/*
 * Runs actions through a view context, by Invoke or BeginInvoke, and exposes a synchronization
 * flag.
 */
using System;

namespace RalviNix.SchematicTools.Views.ViewContext
{
    public interface IViewContext
    {
        bool IsSynchronized { get; }

        void Invoke(Action action);

        void BeginInvoke(Action action);
    }
}
