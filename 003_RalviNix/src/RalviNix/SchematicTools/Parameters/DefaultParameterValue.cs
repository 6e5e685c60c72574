/*
 * Placeholder for a parameter with nothing to show. Value is always null, and Parameter returns
 * the one passed to the constructor.
 */
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Parameters
{
    public class DefaultParameterValue : IParameterValue
    {
        private readonly IElementParameter parameter;
        public DefaultParameterValue(IElementParameter parameter)
        {
            this.parameter = parameter;
        }

        public string Value => null;

        public IElementParameter Parameter => parameter;
    }
}
