/*
 * Decides whether a target reference is close enough to the source reference to be dimensioned, by
 * comparing their perpendicular distance in the view, along the dimension direction, against the
 * setting's maximum.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Services;

namespace RalviNix.SmartAnnotation.ElementDimensionFilter;
internal class MaxDistanceFilter : IDimensionFilter
{
    private readonly View _view;

    public MaxDistanceFilter(View view)
    {
        _view = view;
    }

    public bool AllowElement(IReference sourceReference, IReference targetReference, ReferenceLocation targetReferenceLocation, DimensionSettingModel dimensionSetting, XYZ dimensionDirection)
    {
        // Only element-hosted targets are limited by distance; any other host type passes
        // unchecked.
        if (dimensionSetting.TargetReferenceHostType != AnnotationHostType.Element) return true;
        double maxDistanceFilter = dimensionSetting.MaxDistanceFilter;
        double distance = sourceReference.PerpendicularDistanceTo(targetReference, _view, targetReferenceLocation, dimensionDirection);
        // A distance within the 0.001 tolerance of the maximum counts as equal, so it passes.
        return distance.IsSmallerOrAlmostEqual(maxDistanceFilter, 0.001);
    }
}
