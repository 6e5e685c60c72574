// Stand-in for Revit's Autodesk.Revit.DB.Color.
namespace Autodesk.Revit.DB
{
    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        /// <summary>
        /// Reading the values of an invalid colour gives zeros here; Revit throws.
        /// </summary>
        public static Color InvalidColorValue => new Color(0, 0, 0) { IsValid = false };

        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
        public bool IsValid { get; private set; } = true;
    }
}
