using System;
using System.Collections;

namespace RalviNix.SchematicTools.Controls.Editors
{
    /// <summary>
    /// Suggestions answered by a function.
    /// </summary>
    public class SuggestionProvider : ISuggestionProvider
    {
        private readonly Func<string, IEnumerable> _getSuggestions;

        public SuggestionProvider(Func<string, IEnumerable> getSuggestions)
        {
            _getSuggestions = getSuggestions;
        }

        /// <summary>
        /// The function runs on every call; nothing is cached between filters.
        /// </summary>
        public IEnumerable GetSuggestions(string filter) => _getSuggestions(filter);
    }
}
