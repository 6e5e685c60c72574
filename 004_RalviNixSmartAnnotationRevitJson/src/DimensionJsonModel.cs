/*
 * Stores one dimension's identity, text pieces and line geometry. It can start empty or be seeded
 * from an ElementJsonModel, which copies only the shared identity fields and the bounding box.
 * Origin, all text members, DimensionShape and the line origin and direction stay null until set
 * separately.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class DimensionJsonModel
    {
        public DimensionJsonModel()
        {
        }
        /// <summary>
        /// elementModel must not be null, or reading its members throws a NullReferenceException.
        /// </summary>
        public DimensionJsonModel(ElementJsonModel elementModel) : this()
        {
            ElementId = elementModel.ElementId;
            FamilyName = elementModel.FamilyName;
            TypeName = elementModel.TypeName;
            TypeId = elementModel.TypeId;
            CategoryName = elementModel.CategoryName;
            Pinned = elementModel.Pinned;
            // A null source list stays null, and otherwise ToList builds a new list, so adding to
            // or removing from one model's list leaves the other's unchanged.
            BoundingBoxPoints = elementModel.BoundingBoxPoints?.ToList();
        }

        public string ElementId { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        /// <summary>
        /// Declared long while the source TypeId is int, so the copy widens without loss.
        /// </summary>
        public long TypeId { get; set; }
        public string CategoryName { get; set; }
        public bool Pinned { get; set; }
        public List<XYZModel> BoundingBoxPoints { get; set; }
        public XYZModel Origin { get; set; }
        public string Text { get; set; }
        public XYZModel TextPosition { get; set; }
        public string TextAbove { get; set; }
        public string TextBelow { get; set; }
        public string TextPrefix { get; set; }
        public string TextSuffix { get; set; }
        public string DimensionShape { get; set; }
        public XYZModel LineOrigin { get; set; }
        public XYZModel LineDirection { get; set; }
    }
}
