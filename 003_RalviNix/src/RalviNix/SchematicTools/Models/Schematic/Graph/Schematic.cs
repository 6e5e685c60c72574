using System.Collections.Generic;
using RalviNix.SchematicTools.Models.Schematic.Actions.Observers;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// What a schematic is made of: its root element, kind and levels, and the branch depth shown.
    /// </summary>
    public class Schematic : IIndentationObserver
    {
        public string Name { get; set; }
        public ISchematicNode RootNode { get; set; }
        public SchematicType Type { get; set; }
        public IList<ILevel> Levels { get; set; } = new List<ILevel>();
        /// <summary>
        /// Deepest branch level shown; -1 shows all.
        /// </summary>
        public int Indentation { get; set; } = -1;
        public int MaxIndentation { get; set; }

        public void OnIndentationCalculationFinished(int maxIndentation) => MaxIndentation = maxIndentation;
    }
}
