/*
 * Extends ElementModel for mechanical elements with optional insulation and lining sub-models, a
 * system category and alternate parameters.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models
{
    public class MechanicalElementModel : ElementModel
    {
        public ElementModel InsulationModel { get; set; }
        public ElementModel LiningModel { get; set; }
        public BuiltInCategory SystemCategory { get; set; }
        public List<ElementParameterModel> AlternateParameters { get; set; }
    }
}
