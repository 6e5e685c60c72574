using RalviNix.SchematicTools.Properties;

namespace RalviNix.SchematicTools.Models.Schematic.Actions
{
    /// <summary>
    /// Text of the add-in's resources by key, with a fallback for keys the resources lack.
    /// </summary>
    public static class ResourceHandler
    {
        public static string GetAppStringByKeyOrDefault(string key, string defaultValue) =>
            Resources.ResourceManager.GetString(key, Resources.Culture) ?? defaultValue;
    }
}
