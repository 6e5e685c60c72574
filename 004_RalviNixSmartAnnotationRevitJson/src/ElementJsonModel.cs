/*
 * Describes one element: its identity, tag text and leader points, insulation and lining values,
 * geometry, bounding box, connectors, lines and location. DimensionJsonModel and TextNoteJsonModel
 * copy its identity fields and bounding box, and IndependentTagModel holds one as its Parent.
 * There is no constructor, so every object and list member starts null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ElementJsonModel
    {
        public int ElementId { get; set; }
        /// <summary>
        /// Nullable, so a missing parent stays null and is not confused with an id of zero.
        /// </summary>
        public int? ParentId { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        public int TypeId { get; set; }
        public string CategoryName { get; set; }
        public bool Pinned { get; set; }
        public string UniqueId { get; set; }
        public string TagText { get; set; }
        /// <summary>
        /// Nullable, so an unknown rotate setting can be told apart from an explicit false.
        /// </summary>
        public bool? TagRotateWithComponent { get; set; }
        public double Insulation { get; set; }
        public double Lining { get; set; }
        public GeometryModel Geometry { get; set; }
        public List<XYZModel> BoundingBoxPoints { get; set; }
        public List<ConnectorModel> Connectors { get; set; }
        public List<LineModel> Lines { get; set; }
        public double LineWeight { get; set; }
        public string Type { get; set; }
        public string AddittionalInfo { get; set; }
        public LocationPointModel LocationPoint { get; set; }
        public string ElementDirection { get; set; }
        public string TagOrientation { get; set; }
        //leader
        public bool TagHasLeader { get; set; }
        public XYZModel TagLeaderElbow { get; set; }
        public XYZModel TagLeaderEnd { get; set; }
    }
}
