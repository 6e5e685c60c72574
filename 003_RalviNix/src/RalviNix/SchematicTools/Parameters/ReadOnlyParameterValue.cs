using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Parameters
{
    /// <summary>
    /// Object that represents a value of some characteristic of an <see cref="ISchematicNode"/> element.
    /// </summary>
    public class ReadOnlyParameterValue : IParameterValue
    {
        private readonly IElementParameter parameter;
        /// <summary>
        /// The value stays settable after construction even though the class name says read only.
        /// </summary>
        private string value;
        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public string Value { get => value; set => this.value = value; }

        /// <summary>
        /// Gets parameter.
        /// </summary>
        public IElementParameter Parameter => parameter;

        /// <summary>
        /// Initiates an instance of <see cref="ReadOnlyParameterValue"/>.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <param name="value">Value.</param>
        public ReadOnlyParameterValue(IElementParameter parameter, string value)
        {
            this.parameter = parameter;
            // Assigned through the property, so null is stored as given.
            Value = value;
        }
    }
}
