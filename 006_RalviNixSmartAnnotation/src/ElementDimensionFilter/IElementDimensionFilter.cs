/*
 * AllowElement gives a yes-or-no verdict for one Revit Element under one DimensionSettingModel,
 * with no reference geometry involved.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.ElementDimensionFilter
{
    internal interface IElementDimensionFilter
    {
        bool AllowElement(Element element, DimensionSettingModel dimensionSetting);
    }
}
