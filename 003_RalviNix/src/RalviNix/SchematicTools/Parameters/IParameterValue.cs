/*
 * Read-only string value paired with the parameter it belongs to.
 */
namespace RalviNix.SchematicTools.Parameters
{
    public interface IParameterValue
    {
        string Value { get; }

        IElementParameter Parameter { get; }
    }
}
