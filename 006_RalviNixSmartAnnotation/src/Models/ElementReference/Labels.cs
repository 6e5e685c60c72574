/*
 * Exposes fifteen fixed English titles as expression-bodied properties. Each read returns the same
 * literal, so no title here depends on culture or configuration.
 */
namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    /// <summary>
    /// Titles of the element references offered as dimension anchors.
    /// </summary>
    internal static class Labels
    {
        public static string GridLabel => "Grids";
        public static string LevelLabel => "Levels";
        public static string LightingDevice => "Lighting Devices";
        public static string LightingFixture => "Lighting Fixtures";
        /// <summary>
        /// The two slab titles share the category word and differ only in the bracketed surface, so
        /// that bracketed part is all that tells them apart.
        /// </summary>
        public static string LowerSurfaceOfSlab => "Slab (Lower Surface)";
        public static string UpperSurfaceOfSlab => "Slab (Upper Surface)";
        public static string MechanicalEquipment => "Mechanical Equipment";
        public static string NativeDuct => "Ducts";
        public static string Pipe => "Pipes";
        public static string PipeAccessories => "Pipe Accessories";
        public static string PipeFitting => "Pipe Fittings";
        public static string PlumbingFixture => "Plumbing Fixtures";
        public static string Site => "Site";
        public static string SpecialityEquipment => "Specialty Equipment";
        public static string Sprinkler => "Sprinklers";
    }
}
