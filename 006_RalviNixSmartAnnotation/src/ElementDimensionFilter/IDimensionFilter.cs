/*
 * AllowElement returns true or false for a source and target reference pair, weighing the target's
 * ReferenceLocation flags, the dimension setting and the dimension's direction vector.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Services;


namespace RalviNix.SmartAnnotation.ElementDimensionFilter
{
    internal interface IDimensionFilter
    {
        bool AllowElement(IReference sourceReference, IReference targetReference, ReferenceLocation targetReferenceLocation, DimensionSettingModel dimensionSetting, XYZ dimensionDirection);
    }
}
