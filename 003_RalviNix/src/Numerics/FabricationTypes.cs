namespace Numerics
{
    /// <summary>
    /// Title endings of the default symbol of a category.
    /// </summary>
    internal static class FabricationTypes
    {
        public const string Elbow = "Elbow";
        public const string Valves = "Valves";
        public const string DuctElbows = "Duct Elbows";
        public const string DuctAccessories = "Duct Accessories";
    }
}
