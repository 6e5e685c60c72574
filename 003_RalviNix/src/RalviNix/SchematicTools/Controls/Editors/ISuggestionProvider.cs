using System.Collections;

namespace RalviNix.SchematicTools.Controls.Editors
{
    /// <summary>
    /// Items of a search box matching the typed text.
    /// </summary>
    public interface ISuggestionProvider
    {
        IEnumerable GetSuggestions(string filter);
    }
}
