namespace Numerics
{
    internal static class Constants
    {
        /// <summary>
        /// File of the symbol and pressure-loss settings in the app data folder.
        /// </summary>
        public const string PressureLossConfig = "PressureLossConfig.json";
    }
}
