/*
 * A node's editable value for one Revit built-in parameter; change notification lets bound views
 * react, and IsModified flags edited values.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Parameters
{
    public interface IEditableParameterValue : INotifyPropertyChanged
    {
        string Value { get; set; }

        bool IsModified { get; set; }

        ISchematicNode Node { get; }

        BuiltInParameter BuiltInParameter { get; }
    }
}
