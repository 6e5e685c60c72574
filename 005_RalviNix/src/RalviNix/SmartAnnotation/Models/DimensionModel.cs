using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// Holds one dimension between two references, along with its layout data.
    /// </summary>
    public class DimensionModel
    {
        /// <summary>
        /// Index of the run this dimension belongs to.
        /// </summary>
        public int RunIndex { get; set; }

        /// <summary>
        /// Gets or sets the orientation of the dimension.
        /// </summary>
        public ElementOrientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the orientation of the dimension text.
        /// </summary>
        public ElementOrientation TextOrientation { get; set; }
        public Autodesk.Revit.DB.Dimension Dimension { get; set; }
        public Autodesk.Revit.DB.XYZ Origin { get; set; }

        /// <summary>
        /// From where the dimension is started. The source point is the point dimensions are snapped to and the direction of the dimension is calculated from.
        /// </summary>
        public ElementReference.IReference FirstReference { get; set; }
        /// <summary>
        /// The end the dimension measures to, opposite FirstReference.
        /// </summary>
        public ElementReference.IReference SecondReference { get; set; }
        
        public Autodesk.Revit.DB.ElementId DimensionStyleId { get; set; }
        public double Value { get; set; }
        public BoundingBox BoundingBox { get; set; }
        public Autodesk.Revit.DB.XYZ TextPosition { get; set; }

        /// <summary>
        /// Direction of the curve that dimensions are placed on.
        /// </summary>
        public Autodesk.Revit.DB.XYZ Direction { get; internal set; }
        /// <summary>
        /// Dimensions that share this id belong to the same chain.
        /// </summary>
        public int ChainPathId { get; set; }
        public DimensionSettingModel DimensionSettingModel { get; set; }
        public List<LineSegmentModel> LineSegments { get; set; }

        /// <summary>
        /// available options for dimension leader.
        /// - Use Default
        /// - Always Displayed
        /// - Displayed For Extended Origin
        /// </summary>
        public DimLeaderDisplayCondition LeaderDisplayCondition{ get; set; }
    }
}
