namespace ExportProperties
{
    /// <summary>
    /// What the friction calculation is based on: the duct roughness set for the schematic.
    /// </summary>
    internal static class FrictionMethod
    {
        public static double Roughness => RoughnessSettings.Roughness;
    }
}
