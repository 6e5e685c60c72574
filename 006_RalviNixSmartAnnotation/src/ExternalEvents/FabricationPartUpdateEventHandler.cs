/*
 * Watches document changes for added or modified fabrication parts and updates their parameters
 * through one external event. Raise queues the ids and raises the event. Execute later runs with
 * the active document, deduplicates the queue, updates the parts in one pass and then clears the
 * queue.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Repositories;
using System.Threading;

namespace RalviNix.SmartAnnotation.ExternalEvents
{
    /// <summary>
    /// Smart fabrication part watcher.
    /// Handles watching and updating changed fabrication parts
    /// that were changed by user outside of sano ecosystem
    /// using single external event without redundant transactions and regenerations.
    /// </summary>
    internal class FabricationPartUpdateEventHandler : IExternalEventHandler, IDisposable
    {
        /// <summary>
        /// The queue is static, so every instance shares it, and ids from several Raise calls
        /// accumulate until Execute runs.
        /// </summary>
        private static readonly List<ElementId> ProcessQueue = [];

        private readonly ExternalEvent _event;
        private readonly IPluginSettingStorage _settingStorage;

        public FabricationPartUpdateEventHandler()
        {
            _settingStorage = new PluginSettingStorage();
            _event = ExternalEvent.Create(this);
        }

        public void Raise(DocumentChangedEventArgs eventArgs)
        {
            var settings = _settingStorage.GetSetting();

            // Only an explicit false stops the update. Null settings let it proceed.
            if (settings?.AutoUpdateFabricationParameter == false)
                return;

            var filter = new ElementClassFilter(typeof(FabricationPart));

            var elementIds = eventArgs
                .GetModifiedElementIds(filter)
                .Union(eventArgs.GetAddedElementIds(filter))
                .ToList();

            // No event is raised when no fabrication parts changed.
            if (!elementIds.Any())
                return;

            ProcessQueue.AddRange(elementIds);
            _event.Raise();
        }

        public void Execute(UIApplication app)
        {
            if (ProcessQueue.Count == 0)
                return;

            var doc = app.ActiveUIDocument.Document;
            // Distinct removes ids that were queued more than once, for example a part modified in
            // two separate changes.
            var elementIds = ProcessQueue.Distinct().ToList();

            var updater = new FabricationParameterUpdater(doc, null, null);
            updater.UpdateElementsParameters(elementIds, CancellationToken.None);

            // The queue is cleared only after the update finishes.
            ProcessQueue.Clear();
        }

        public string GetName() => nameof(FabricationPartUpdateEventHandler);

        public void Dispose()
        {
            _event?.Dispose();
        }
    }
}
