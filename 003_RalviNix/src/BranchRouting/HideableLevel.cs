using System;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace BranchRouting
{
    /// <summary>
    /// A level of the schematic that may be left undrawn (a placeholder for elements outside the
    /// active levels).
    /// </summary>
    public abstract class HideableLevel : ILevel
    {
        public int Id { get; set; } = -1;
        public string Name { get; set; } = string.Empty;
        public bool Active { get; set; }
        public double Elevation { get; set; }
        public double ElevationProjectUnit { get; set; }
        public bool HideLevel { get; set; }

        public int CompareTo(ILevel other) => other == null ? 1 : Elevation.CompareTo(other.Elevation);

        public override bool Equals(object obj) =>
            obj is ILevel other && other.Id == Id && other.Elevation.Equals(Elevation) && other.Name == Name;

        public override int GetHashCode() => Id ^ Elevation.GetHashCode();

        public override string ToString() => Name;
    }
}
