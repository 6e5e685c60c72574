/*
 * Named RGB colours with 0–255 channels for marking tags in a view. Each getter builds a new Color
 * on every read, so changing one instance never changes what other callers get.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Helpers
{
    /// <summary>
    /// Line colours used to mark tags in the view.
    /// </summary>
    public static class ColorsPalette
    {
        public static Color Red => new Color(255, 0, 0);
        public static Color Yellow => new Color(255, 200, 0);
        public static Color Orange => new Color(255, 128, 0);
        public static Color Violet => new Color(128, 0, 255);
        public static Color Green => new Color(0, 192, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color DarkGreen => new Color(0, 100, 0);
        public static Color Brown => new Color(150, 75, 0);
    }
}
