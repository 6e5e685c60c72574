/*
 * Execute takes an action that needs a UIApplication and returns a Task to await.
 */
using Autodesk.Revit.UI;

using System;
using System.Threading.Tasks;

namespace RalviNix.SmartAnnotation.ExternalEvents
{
    public interface IBackgroundEventHandler
    {
        Task Execute(Action<UIApplication> action);
    }
}
