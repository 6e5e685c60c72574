// Stand-in for Revit's Autodesk.Revit.DB.DimensionSegment: one segment of a multi-segment dimension.
namespace Autodesk.Revit.DB
{
    public class DimensionSegment
    {
        /// <summary>
        /// Settable here, while Revit measures Value and ValueString of a segment itself.
        /// </summary>
        public double? Value { get; set; }
        public string ValueString { get; set; } = string.Empty;
        public string ValueOverride { get; set; } = string.Empty;
        public string Prefix { get; set; } = string.Empty;
        public string Suffix { get; set; } = string.Empty;
        public string Above { get; set; } = string.Empty;
        public string Below { get; set; } = string.Empty;
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ TextPosition { get; set; } = XYZ.Zero;
        public XYZ LeaderEndPosition { get; set; } = XYZ.Zero;
    }
}
