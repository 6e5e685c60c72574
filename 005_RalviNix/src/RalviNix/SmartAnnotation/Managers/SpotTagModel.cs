/*
 * Holds the inputs for one spot annotation: a reference point, the linked element it refers to, a
 * spot elevation display option and a relative level id.
 */
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Managers
{
    internal class SpotTagModel
    {
        public Autodesk.Revit.DB.XYZ RefPoint { get; set; }
        /// <summary>
        /// LinkElementId can name an element in the host document or in a linked document.
        /// </summary>
        public Autodesk.Revit.DB.LinkElementId ElementId { get; set; }
        public SpotDisplayElevationOption SpotDisplayElevation { get; set; }
        public Autodesk.Revit.DB.ElementId SpotRelativeLevel { get; set; }
    }
}
