/*
 * Ids 0–24 form a five-by-five grid, and the custom ids follow at 25–28.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum TagHelperPointId
    {
        /// <summary>
        /// Lines run LEFT_OUT to RIGHT_OUT and entries run top-out to bottom-out, so value = 5 ×
        /// line + entry; MIDDLE = 5×2+2 = 12.
        /// </summary>
        TOP_OUT_LEFT_OUT, TOP_LEFT_OUT, LEFT_OUT, BOTTOM_LEFT_OUT, BOTTOM_OUT_LEFT_OUT,
        TOP_OUT_LEFT, TOP_LEFT, LEFT, BOTTOM_LEFT, BOTTOM_OUT_LEFT,
        TOP_OUT, TOP, MIDDLE, BOTTOM, BOTTOM_OUT,
        TOP_OUT_RIGHT, TOP_RIGHT, RIGHT, BOTTOM_RIGHT, BOTTOM_OUT_RIGHT,
        TOP_OUT_RIGHT_OUT, TOP_RIGHT_OUT, RIGHT_OUT, BOTTOM_RIGHT_OUT, BOTTOM_OUT_RIGHT_OUT,
        CUSTOM_FLEX_TERMINAL, CUSTOM_FLEX_SPIGOT, OUT_Generic, CUSTOM_WIRE_HEAD_OUT
    }
}
