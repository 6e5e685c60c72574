/*
 * Groups the Revit external event handlers the schematic tools raise to run work in Revit's API
 * context: setting the section box, setting and clearing flow arrows, exporting to a draft view,
 * applying parameter values and importing symbols. Every handler is get-only, so the
 * implementation creates and owns them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.ExternalEvents
{
    public interface IExternalEvents
    {
        SetSectionBoxEventHandler SectionBoxEvent { get;  }
        SetFlowArrowEventHandler SetFlowArrowEvent { get;  }
        ClearFlowArrowEventHandler ClearFlowArrowEvent { get;  }
        ExportSchematicToDraftViewEventHandler ExportToDraftViewEvent { get; }
        ApplyElementParameterValueEventHandler ApplyElementParameterValueEvent { get; }
        ImportSymbolEventHandler ImportSymbolEvent { get; }
    }
}
