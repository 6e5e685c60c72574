/*
 * Describes a reference by its element id, category, type and reference strings, plus origin,
 * point and direction vectors and an orientation string.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ReferencesJsonModel
    {
        /// <summary>
        /// The element id is kept as a string here, while IndependentTagModel stores it as an int,
        /// so moving a value between the two needs parsing.
        /// </summary>
        public string ElementId { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public string Reference { get; set; }
        public XYZModel Origin { get; set; }
        public IList<XYZModel> Points { get; set; }
        public XYZModel Direction { get; set; }
        public string Orientation { get; set; }
    }
}
