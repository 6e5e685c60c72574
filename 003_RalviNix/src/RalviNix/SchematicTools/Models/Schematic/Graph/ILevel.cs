using System;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Level
    /// </summary>
    public interface ILevel : IComparable<ILevel>
    {
        /// <summary>
        /// Level Element Id
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Level name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// True if the level is active, otherwise false.
        /// </summary>
        bool Active { get; set; }

        /// <summary>
        /// Level elevation
        /// </summary>
        double Elevation { get; }

        /// <summary>
        /// Level elevation in current project units
        /// </summary>
        double ElevationProjectUnit { get; }
    }
}
