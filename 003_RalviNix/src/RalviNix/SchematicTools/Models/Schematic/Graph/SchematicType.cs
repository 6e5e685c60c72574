namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Type of schematic
    /// </summary>
    public enum SchematicType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Pipe mep elements
        /// </summary>
        PipeSystem = 1,

        /// <summary>
        /// Duct mep elements
        /// </summary>
        DuctSystem = 2,

        /// <summary>
        /// Fabrication part
        /// </summary>
        FabricationPart = 3
    }
}
