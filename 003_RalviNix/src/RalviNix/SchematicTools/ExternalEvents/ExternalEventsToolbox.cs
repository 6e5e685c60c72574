/*
 * Creates one instance of each of six Revit external-event handlers at construction and exposes
 * them as get-only properties. The rest of the tool can then raise schematic actions such as
 * section boxes, flow arrows, draft-view export, parameter writes and symbol import through a
 * single object. Dispose releases every handler.
 */
#region Namespaces

using System;
using Autodesk.Revit.UI;

#endregion

namespace RalviNix.SchematicTools.ExternalEvents
{
    public class ExternalEventsToolbox : IExternalEvents, IDisposable
    {
        public SetSectionBoxEventHandler SectionBoxEvent { get; }
        public SetFlowArrowEventHandler SetFlowArrowEvent { get; }
        public ClearFlowArrowEventHandler ClearFlowArrowEvent { get; }
        public ExportSchematicToDraftViewEventHandler ExportToDraftViewEvent { get; }
        public ApplyElementParameterValueEventHandler ApplyElementParameterValueEvent { get; }
        public ImportSymbolEventHandler ImportSymbolEvent { get; }

        /// <summary>
        /// All handlers are built eagerly here. The get-only properties mean none can be replaced
        /// later.
        /// </summary>
        public ExternalEventsToolbox()
        {
            SectionBoxEvent = new SetSectionBoxEventHandler();
            SetFlowArrowEvent = new SetFlowArrowEventHandler();
            ClearFlowArrowEvent = new ClearFlowArrowEventHandler();
            ApplyElementParameterValueEvent = new ApplyElementParameterValueEventHandler();
            ExportToDraftViewEvent = new ExportSchematicToDraftViewEventHandler();
            ImportSymbolEvent = new ImportSymbolEventHandler();
        }

        public void Dispose()
        {
            // Handlers are disposed in creation order. The properties still reference them
            // afterwards, so the toolbox should not be used after Dispose.
            SectionBoxEvent?.Dispose();
            SetFlowArrowEvent?.Dispose();
            ClearFlowArrowEvent?.Dispose();
            ApplyElementParameterValueEvent?.Dispose();
            ExportToDraftViewEvent?.Dispose();
            ImportSymbolEvent?.Dispose();
        }
    }
}
