namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Schematic tree branch
    /// </summary>
    public interface IBranch
    {
        /// <summary>
        /// Branch label
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Branch indentation level
        /// </summary>
        int Indentation { get; }
    }
}
