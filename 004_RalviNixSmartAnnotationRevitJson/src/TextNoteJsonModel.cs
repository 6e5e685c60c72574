/*
 * Stores one text note's identity, bounding box, text and direction. The ElementJsonModel
 * constructor copies identity fields and builds a new bounding box list, while Text and Direction
 * stay null until set.
 */
using System.Linq;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class TextNoteJsonModel
    {
        public TextNoteJsonModel()
        {
        }
        /// <summary>
        /// elementModel must not be null; ElementId and TypeId keep the source int types here,
        /// unlike in DimensionJsonModel.
        /// </summary>
        public TextNoteJsonModel(ElementJsonModel elementModel) : this()
        {
            ElementId = elementModel.ElementId;
            FamilyName = elementModel.FamilyName;
            TypeName = elementModel.TypeName;
            TypeId = elementModel.TypeId;
            CategoryName = elementModel.CategoryName;
            Pinned = elementModel.Pinned;
            BoundingBoxPoints = elementModel.BoundingBoxPoints?.ToList();
        }
        public int ElementId { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        public int TypeId { get; set; }
        public string CategoryName { get; set; }
        public bool Pinned { get; set; }
        public List<XYZModel> BoundingBoxPoints { get; set; }
        public string Text { get; set; }
        public XYZModel Direction { get; set; }
    }
}
