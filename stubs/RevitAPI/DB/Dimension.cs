// Stand-in for Revit's Autodesk.Revit.DB.Dimension: a dimension in a view: its references, curve, segments and text held as given.
namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        public ReferenceArray References { get; set; } = new ReferenceArray();
        public Curve Curve { get; set; }
        public DimensionSegmentArray Segments { get; } = new DimensionSegmentArray();
        public int NumberOfSegments => Segments.Size;
        /// <summary>
        /// Set freely here, while in Revit Value and ValueString are read-only, measured from the
        /// references, and Value is null when there are several segments.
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
        public bool HasLeader { get; set; }
        public View View => Document?.GetElement(OwnerViewId) as View;
        public DimensionType DimensionType => Document?.GetElement(TypeId) as DimensionType;
        public DimensionShape DimensionShape { get; set; } = DimensionShape.Linear;
        public bool IsValid => true;
    }
}
