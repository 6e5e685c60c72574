/*
 * Describes one tag by its integer element id, unique id string, text and point list, plus the
 * parent element model.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class IndependentTagModel
    {
        public int ElementId { get; set; }
        public string UniqueId { get; set; }
        public string TagText { get; set; }
        /// <summary>
        /// Null until assigned, so readers must tell a missing list apart from an empty one.
        /// </summary>
        public List<XYZModel> AllPoints { get; set; }
        public ElementJsonModel Parent { get; set; }
    }
}
