/*
 * Holds a node's parameter value as a string for a two-way bound editor, raising PropertyChanged
 * for Value and IsModified so the editor and listeners follow.
 */
using System.ComponentModel;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Parameters
{
    /// <summary>
    /// A value of an editable element parameter; an edit marks it modified until it is written.
    /// </summary>
    public class EditableParameterValue : IParameterValue, IEditableParameterValue
    {
        private string _value;
        private bool _isModified;

        public EditableParameterValue(BuiltInParameter parameter, ISchematicNode node, string value)
        {
            BuiltInParameter = parameter;
            Node = node;
            _value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IElementParameter Parameter => BuiltInParameter;
        public BuiltInParameter BuiltInParameter { get; }
        public ISchematicNode Node { get; }

        public string Value
        {
            get => _value;
            set
            {
                // Assigning the same text again returns here, so it neither marks the value
                // modified nor raises an event.
                if (_value == value)
                    return;
                _value = value;
                // IsModified is set before Value is announced, so a listener to Value already sees
                // the value as modified.
                IsModified = true;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public bool IsModified
        {
            get => _isModified;
            set
            {
                // There is no equality check here: every assignment, including resetting to false,
                // raises the notification.
                _isModified = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsModified)));
            }
        }
    }
}
