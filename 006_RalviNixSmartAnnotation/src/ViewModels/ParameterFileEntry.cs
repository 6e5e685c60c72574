/*
 * Wraps a display name with a flag saying whether it names one parameter or a group header, so
 * both kinds can share one list.
 */
namespace RalviNix.SmartAnnotation.ViewModels;

public class ParameterFileEntry
{
    public string Name { get; }
    public bool IsGroupHeader { get; }

    /// <summary>
    /// Private, so every instance comes from one of the two factories below, which fix the flag.
    /// </summary>
    private ParameterFileEntry(string name, bool isGroupHeader)
    {
        Name = name;
        IsGroupHeader = isGroupHeader;
    }

    public static ParameterFileEntry ForParameter(string name) => new(name, false);
    public static ParameterFileEntry ForGroupHeader(string groupName) => new(groupName, true);

    public override string ToString() => Name;
}
