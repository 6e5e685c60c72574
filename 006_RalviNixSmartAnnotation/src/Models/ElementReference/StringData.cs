namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    /// <summary>
    /// Suffixes that a reference to a grid's or a level's line adds to the element's stable
    /// representation.
    /// </summary>
    internal static class StringData
    {
        public static string GridSuffix => ":0:LINEAR";
        public static string LevelSuffix => ":0:SURFACE";
    }
}
