using Autodesk.Revit.DB;

namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public enum ContextualHelpType
{
    /// <summary>
    /// None is 0, so an unset help type means no contextual help.
    /// </summary>
    None,

    /// <summary>
    /// A context ID with optional help topic ID.
    /// </summary>
    ContextId,

    /// <summary>
    /// A URL, using HTTP, HTTPS, FILE or MK protocol.
    /// </summary>
    Url,

    /// <summary>
    /// A CHM file followed by '::' and a HTML file name within the CHM file.
    /// </summary>
    ChmFile
}

public interface IContextualHelp
{
    ContextualHelpType Type { get; }

    /// <summary>
    /// Url holds the path in the format Type selects, not only web addresses.
    /// </summary>
    string Url { get; }
}
