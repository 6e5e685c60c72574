/*
 * Decides whether a target reference is far enough from the source reference to be dimensioned, by
 * comparing their perpendicular distance in the view, along the dimension direction, against the
 * setting's minimum.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Services;

namespace RalviNix.SmartAnnotation.ElementDimensionFilter;
internal class MinDistanceFilter : IDimensionFilter
{
    private readonly View _view;

    public MinDistanceFilter(View view)
    {
        _view = view;
    }

    public bool AllowElement(IReference sourceReference, IReference targetReference, ReferenceLocation targetReferenceLocation, DimensionSettingModel dimensionSetting, XYZ dimensionDirection)
    {
        // Only element-hosted targets are checked; any other host type passes regardless of
        // distance.
        if (dimensionSetting.TargetReferenceHostType != AnnotationHostType.Element) return true;
        double minDistanceFilter = dimensionSetting.MinDistanceFilter;
        double distance = sourceReference.PerpendicularDistanceTo(targetReference, _view, targetReferenceLocation, dimensionDirection);
        // A distance within the 0.001 tolerance of the minimum counts as equal, so it passes.
        return distance.IsGreaterOrAlmostEqual(minDistanceFilter, 0.001);
    }
}
