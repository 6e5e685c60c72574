namespace RalviNix.CopilotPlugin.Common;

/// <summary>
/// Values are explicit, and SpecificType is 0, so an unset field means SpecificType.
/// </summary>
public enum NetTypeMatchMode
{
    /// <summary>
    /// Defines the NetType must be of a particular type.
    /// Example, IList must match IList type.
    /// </summary>
    SpecificType = 0,

    /// <summary>
    /// Defines the NetType must inherit the types.
    /// Example, if SharedParameterElement are provided, then only SharedParameterElement
    /// and elements inheriting from SharedParameterElement will be included in the filter.
    /// </summary>
    InheritorTypes = 1,
}
