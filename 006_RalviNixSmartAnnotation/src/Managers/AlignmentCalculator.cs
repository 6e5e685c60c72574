/*
 * Classifies how an element runs in the active view and returns an ElementRotation holding an
 * angle in radians and an alignment. CalculateElementAlignment chooses where the direction comes
 * from: a location line, a line between two fabrication connectors, or the X axis of an instance
 * transform. Line directions pass through GetLocationCurveDirection, which can map them by the
 * inverse project-location transform. CalculateLineDirection then compares them with the view's up
 * and right directions before bucketing the angle, while transforms go to
 * CalculateTransformAlignment, which only buckets the angle.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;

namespace RalviNix.SmartAnnotation.Managers;

internal class AlignmentCalculator
{
    private readonly View _activeView;
    private readonly bool _rotateToTrueNorth;
    private readonly Transform? _projectTransform;
    private readonly Document _document;

    public AlignmentCalculator(View view, Document document)
    {
        _activeView = view;
        _document = document;
        // True only when the view's PLAN_VIEW_NORTH parameter exists, has a value and equals 1;
        // only then are line directions mapped by _projectTransform.
        _rotateToTrueNorth = CheckViewOrientation(_activeView);
        // Inverse of the active project location's total transform, taken once per calculator;
        // directions are mapped with OfVector, so only its rotation part affects them.
        _projectTransform = _document.ActiveProjectLocation.GetTotalTransform().Inverse;
    }

    bool CheckViewOrientation(View view)
    {
        var p = view.get_Parameter(BuiltInParameter.PLAN_VIEW_NORTH);
        return p is not null && p.HasValue && p.AsInteger() is 1;
    }

    /// <summary>
    /// The location is tested before the element type, so a family instance with a curve location
    /// takes the line path; elements matching no case get angle 0 and Horizontal.
    /// </summary>
    public ElementRotation CalculateElementAlignment(Element element)
    {
        //Center line element is wall etc.
        if (element.Location is LocationCurve lc)
        {
            return CalculateLocationCurveAlignment(lc);
        }

        if (element is FamilyInstance fi)
        {
            return CalculateFamilyInstanceAlignment(fi);
        }

        if (element is FabricationPart fb)
        {
            return CalculateFabricationPartAlignment(fb);
        }
        return new ElementRotation(0, ElementRotation.Alignments.Horizontal);
    }

    ElementRotation CalculateLocationCurveAlignment(LocationCurve locationCurve)
    {
        // Arcs and other non-line curves cast to null, which CalculateLineDirection turns into
        // ElementRotation.Horizontal.
        var currentLine = locationCurve?.Curve as Line;
        return CalculateLineDirection(currentLine);
    }

    ElementRotation CalculateFabricationPartAlignment(FabricationPart fabrication)
    {
        var connectors = fabrication.GetPhysicalConnectors();
        // Exactly two connectors farther apart than RevitApplication.ShortCurveTolerance give a
        // bound line from the second to the first; any other count, or connectors too close
        // together, falls back to the part's transform.
        if (connectors.Count is 2 && connectors[1].Origin.DistanceTo(
                connectors[0].Origin) > RevitApplication.ShortCurveTolerance)
        {
            var currentLine = Line.CreateBound(connectors[1].Origin, connectors[0].Origin);
            return CalculateLineDirection(currentLine);
        }
        return CalculateTransformAlignment(fabrication.GetTransform());
    }

    ElementRotation CalculateLineDirection(Line? line)
    {
        var direction = GetLocationCurveDirection(line);
        if (direction is null)
            return ElementRotation.Horizontal;

        const double tolerance = 0.005; // tolerance for comparing vector magnitude

        // Check absolute vertical
        var upDirection = _activeView.UpDirection;
        // Both checks use the absolute dot product, so a direction and its reverse match alike;
        // vertical is tested first, so it wins when both could match.
        if (Math.Abs(direction.Normalize().DotProduct(upDirection))
            .IsAlmostEqual(1, tolerance))
        {
            return new ElementRotation(
                Math.PI / 2,
                ElementRotation.Alignments.AbsoluteVertical);
        }

        // Check absolute horizontal
        var rightDirection = _activeView.RightDirection;
        if (Math.Abs(direction.Normalize().DotProduct(rightDirection))
            .IsAlmostEqual(1, tolerance))
        {
            return new ElementRotation(
                0,
                ElementRotation.Alignments.AbsoluteHorizontal);
        }

        // Calculate angle and relative alignment
        double angle = direction.AngleOnPlaneTo(_activeView.RightDirection, _activeView.ViewDirection);
        double angleInDegrees = angle * 180 / Math.PI;
        angleInDegrees = Math.Round(Math.Abs(angleInDegrees % 180), 0);

        // After folding and rounding, 0–45 is Horizontal, 46–134 Vertical and 135–180 Horizontal;
        // 45.4° rounds to 45 and stays Horizontal, and the returned angle is still the unfolded
        // radians.
        if (angleInDegrees >= 0 && angleInDegrees <= 45)
            return new ElementRotation(angle, ElementRotation.Alignments.Horizontal);
        if (angleInDegrees > 45 && angleInDegrees < 135)
            return new ElementRotation(angle, ElementRotation.Alignments.Vertical);
        return new ElementRotation(angle, ElementRotation.Alignments.Horizontal);
    }

    XYZ? GetLocationCurveDirection(Line? currentLine)
    {
        if (currentLine is null) return null;
        var direction = currentLine.Direction;
        // Only views set to true north have their directions rotated, so the same wall can
        // classify differently in two views.
        if (_rotateToTrueNorth)
        {
            direction = _projectTransform.OfVector(direction);
        }
        return direction;
    }

    ElementRotation CalculateFamilyInstanceAlignment(FamilyInstance fi)
    {
        // The instance transform's BasisX stands in for the element's direction.
        if (fi is null) return ElementRotation.Horizontal;
        return CalculateTransformAlignment(fi.GetTransform());
    }

    /// <summary>
    /// Creates ElementRotation from a geometry transform
    /// </summary>
    ElementRotation CalculateTransformAlignment(Transform trf)
    {
        // Uses the same folding and buckets as CalculateLineDirection but without the absolute
        // checks or the true-north mapping, so the result is never AbsoluteVertical or
        // AbsoluteHorizontal.
        var viewDirection = _activeView.ViewDirection;
        var rightDirection = _activeView.RightDirection;
        //get Angle for element
        double angle = trf.BasisX.AngleOnPlaneTo(rightDirection, viewDirection);
        //convert angle to the Degree
        double angleInDegree = angle * 180 / Math.PI;
        angleInDegree = Math.Round(Math.Abs(angleInDegree % 180), 0);
        //check angle in degree
        if (angleInDegree >= 0 && angleInDegree <= 45)
            return new ElementRotation(angle, ElementRotation.Alignments.Horizontal);
        //check angle in degree
        if (angleInDegree > 45 && angleInDegree < 135)
            return new ElementRotation(angle, ElementRotation.Alignments.Vertical);

        return new ElementRotation(angle, ElementRotation.Alignments.Horizontal);
    }
}
