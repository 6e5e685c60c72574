/*
 * Computes bounding boxes of Revit elements as seen in one view. CalculateBoundingBoxPoints
 * chooses a strategy by element kind. An element placed by a curve gets a box in a frame aligned
 * with that curve, refined by the top planar face of its geometry. Dimensions go to a separate
 * calculator. Grids get a tiny box at a point on their curve, viewer elements get none, and all
 * other elements fall back to the view bounding box. Linked elements reuse that result and add the
 * link instance transform on top. The document and active view given to the constructor are shared
 * by every calculation.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate;
using RalviNix.SmartAnnotation.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RevitApiGeometry = Autodesk.Revit.DB.Grid;

namespace RalviNix.SmartAnnotation.Export;

internal class BoundingBoxCalculator
{
    private readonly Document _document;
    private readonly View _activeView;
    private readonly ILogger _logger;
    /// <summary>
    /// Edge length of the small cube that gives a grid a non-empty box.
    /// </summary>
    private const double BoundingBoxPadding = 0.01;

    /// <summary>
    /// A null document throws BoundingBoxException at once. The view is used by every
    /// view-dependent geometry and box query below, and the logger receives the per-element
    /// failures caught in CalculateBoundingBoxPoints.
    /// </summary>
    public BoundingBoxCalculator(Document doc, View view, ILogger logger)
    {
        if (doc is null)
        {
            var messsage =
"Please provide a valid document that is currently open in Autodesk Revit to proceed with bounding box creation";
            throw new BoundingBoxException(messsage);
        }

        _document = doc;
        _activeView = view;
        _logger = logger;
    }

    /// <summary>
    /// This func is for the linked file being picked
    /// </summary>
    /// <param name="linkElement"></param>
    public BoundingBox? CalculateBoundingBoxPoints(LinkElement linkElement)
    {
        // The linked element's box is first computed in its own document's coordinates; a null
        // result stops here.
        var boundingBoxNoTransform = CalculateBoundingBoxPoints(linkElement.Element);

        if (boundingBoxNoTransform is null) return null;

        var linkInstanceId = linkElement.Id.LinkInstanceId;

        // Without a link instance id the element is treated as a host element and its box is
        // returned unchanged.
        if (linkInstanceId == ElementId.InvalidElementId) return boundingBoxNoTransform;

        var linkInstance = _document.GetElement(linkInstanceId) as RevitLinkInstance;

        // If the id does not resolve to a RevitLinkInstance, the identity transform is used and
        // the box stays in link coordinates.
        var linkInstanceTransform = linkInstance?.GetTotalTransform() ?? Transform.Identity;

        // Min and Max are kept, and the link's total transform is composed onto the box's own
        // transform, mapping the box into host coordinates.
        return new BoundingBox(boundingBoxNoTransform.Min,
            boundingBoxNoTransform.Max,
            linkInstanceTransform.Multiply(boundingBoxNoTransform.Transform));
    }

    public BoundingBox? CalculateBoundingBoxPoints(Element targetElement)
    {
        if (targetElement is null)
        {
            var messsage =
"Unable to calculate bounding box as provided target element is null. Please provide a valid target element";
            throw new BoundingBoxException(messsage);
        }

        try
        {
            // Curve-located elements are tested first, so they never reach the later branches. A
            // null from that path (no curve, or an unbound one) is returned directly, without the
            // view-box fallback.
            if (targetElement.Location is LocationCurve)
            {
                return GetBoundingBoxPointOverLocationCurve(targetElement);
            }

            // Tags, spatial element tags and spot dimensions throw here. The catch below logs the
            // exception, and control then falls through to the view bounding box.
            if (targetElement is IndependentTag)
            {
                throw new Exception("Un Supported");
            }

            if (targetElement is SpatialElementTag)
            {
                throw new Exception("Un Supported");
            }
            if (targetElement is SpotDimension)
            {
                throw new Exception("Un Supported");
            }

            if (targetElement.IsDimension())
            {
                return new DimensionBoundingBoxCalculator(_activeView, _logger)
                    .Calculate(targetElement as Dimension);
            }

            if (targetElement is RevitApiGeometry grid)
            {
                return CalculateGridLineBoundingBox(grid);
            }

            if (targetElement.Category?.ToBuiltInCategory() == BuiltInCategory.OST_Viewers)
            {
                return null;
            }
        }
        catch (Exception e)
        {
            // Any exception raised above, including the unsupported-type throws, is logged at
            // Information level with the element id and is not rethrown.
            _logger.Information(e, "Getting Bounding Box for Element-- {@Id}", targetElement.Id.GetIDValue());
        }

        // Fallback: the element's box in the active view, or null when Revit has none for that
        // view.
        var boundingBox = targetElement.get_BoundingBox(_activeView);
        return boundingBox is null ? null : new BoundingBox(boundingBox);
    }

    private BoundingBox CalculateGridLineBoundingBox(RevitApiGeometry grid)
    {
        // Normalized parameter 0 on a bound curve is its start point, so the cube sits at the
        // grid's start. For a start of (10,5,0), the box runs from (10,5,0) to (10.01,5.01,0.01).
        XYZ midPoint = grid.Curve.Evaluate(0, grid.Curve.IsBound);

        XYZ boundingBoxMinPoint = midPoint;
        XYZ boundingBoxMaxPoint = midPoint + new XYZ(BoundingBoxPadding,
                                                     BoundingBoxPadding,
                                                     BoundingBoxPadding);

        return new BoundingBox(boundingBoxMinPoint, boundingBoxMaxPoint, Transform.Identity);
    }

    /// <summary>
    /// Repeatedly aligns the geometry to the frame of its most upward-facing planar face, for up to
    /// five passes. Each pass re-expresses the geometry in the new frame through the inverse
    /// transform and composes that frame onto the running total. A pass that returns identity ends
    /// the loop early. The total maps the final frame back to the input geometry's frame.
    /// </summary>
    private Transform GetGeometryTransform(XYZ crossedMid, GeometryElement targetGeoElement)
    {
        var totalTransform = Transform.Identity;
        var transform = Transform.Identity;
        var currentTargetGeoElement = targetGeoElement;

        var numberOfIteration = 5;
        for (var i = 0; i < numberOfIteration; i++)
        {
            transform = GetUpperPlanarFaceTransform(crossedMid, currentTargetGeoElement);
            currentTargetGeoElement = currentTargetGeoElement.GetTransformed(transform.Inverse);
            if (transform.IsIdentity) break;
            totalTransform = totalTransform.Multiply(transform);
        }

        return totalTransform;
    }

    /// <summary>
    /// Finds, across all solids, the planar face whose normal is nearest to +Z. The value 1 minus
    /// the dot product is 0 for an upward face, 1 for a vertical face and 2 for a downward one, and
    /// ties keep the earlier face. The best face, its score and the cylindrical flag carry over
    /// from one solid to the next. A transform is computed only while no cylindrical face has been
    /// seen; otherwise, or when no planar face is found, identity is returned.
    /// </summary>
    private Transform GetUpperPlanarFaceTransform(XYZ crossedMid, GeometryElement targetGeometry)
    {
        var transform = Transform.Identity;

        PlanarFace? planarFace = null;
        var minZ2Diff = double.MaxValue;

        var hasCylindricalFace = false;
        foreach (var geometry in targetGeometry)
        {
            if (geometry is not Solid) continue;

            var geoSolid = geometry as Solid;

            foreach (Face geoFace in geoSolid.Faces)
            {
                hasCylindricalFace |= geoFace is CylindricalFace;

                if (geoFace is not PlanarFace) continue;

                var faceNormal = (geoFace as PlanarFace).FaceNormal;
                var dotProduct = faceNormal.DotProduct(XYZ.BasisZ);

                var z2Diff = 1 - dotProduct;

                if (!(z2Diff < minZ2Diff)) continue;

                minZ2Diff = z2Diff;
                planarFace = geoFace as PlanarFace;
            }

            if (planarFace is not null && !hasCylindricalFace)
            {
                var intersectionResult = planarFace.Project(crossedMid);

                if (intersectionResult is not null)
                {
                    if (intersectionResult.UVPoint is not null)
                    {
                        // ComputeDerivatives yields the face's local frame at the point where
                        // crossedMid projects onto the face; a failed projection leaves the
                        // previous transform.
                        transform = planarFace.ComputeDerivatives(intersectionResult.UVPoint);
                    }
                }
            }
        }

        return transform;
    }

    /// <summary>
    /// Lazily rotates each point by angle, in radians, about an axis along the view direction
    /// through origin.
    /// </summary>
    private IEnumerable<XYZ> RotatePoints(IList<XYZ> points, double angle, XYZ origin)
    {
        XYZ viewDirection = _activeView.ViewDirection;
        Transform rotateTransform = Transform.CreateRotationAtPoint(viewDirection, angle, origin);

        foreach (var point in points)
        {
            yield return rotateTransform.OfPoint(point);
        }
    }

    /// <summary>
    /// Builds a box for a curve-located element in a frame aligned with its curve, so a rotated or
    /// sloped element gets an oriented box rather than the view's axis-aligned one.
    /// </summary>
    private BoundingBox? GetBoundingBoxPointOverLocationCurve(Element targetElement)
    {
        Curve? curve = (targetElement.Location as LocationCurve)?.Curve;

        if (curve is null || !curve.IsBound) return null;

        //With this Bound Property we can only get the vertical location
        //see: https://forums.autodesk.com/t5/revit-api-forum/boundingbox-of-wall-created-in-linked-document-is-at-incorrect/m-p/10471285

        Line? referenceLine = null;

        var existingView = _activeView;
        // Plane through the model origin spanned by the view's right and up directions. A non-line
        // curve is replaced by the chord between its end points projected onto this plane.
        var yzPlane = Plane.CreateByOriginAndBasis(
                                              XYZ.Zero,
                                              existingView.RightDirection,
                                              existingView.UpDirection
                                              );

        if (curve is Line line)
            referenceLine = line; //if we can we avoid tessellate
        else
        {
            var startPoint = yzPlane.ProjectOnto(curve.GetEndPoint(0));
            var endPoint = yzPlane.ProjectOnto(curve.GetEndPoint(1));
            referenceLine = Line.CreateBound(startPoint, endPoint);
        }

        var mid = curve.Evaluate(0.5, true);
        // First rotation: about Z by the plan angle from +X to the reference direction; for a
        // direction of (1,1,0) this is 45 degrees.
        var transform = Transform.CreateRotation(
                                                 XYZ.BasisZ,
                                                 XYZ.BasisX.AngleOnPlaneTo(referenceLine.Direction, XYZ.BasisZ)
                                                 );

        var elementTransform = Transform.Identity;
        // Second rotation: about Y by the slope left between the rotated X axis and the line. The
        // sign depends on whether the line descends, so the composed X axis follows the line. For
        // a direction of (0.6,0,0.8), the angle is -53.13 degrees, which turns X into (0.6,0,0.8).
        if (referenceLine.GetEndPoint(0).Z > referenceLine.GetEndPoint(1).Z)
            elementTransform = Transform.CreateRotation(XYZ.BasisY, transform.BasisX.AngleTo(referenceLine.Direction));
        else
            elementTransform = Transform.CreateRotation(XYZ.BasisY, -transform.BasisX.AngleTo(referenceLine.Direction));

        var totalTransform = transform.Multiply(elementTransform);
        var referenceMid = totalTransform.Inverse.OfPoint(mid); //line mid point
        // The rotations have no translation, so OfPoint on the direction acts as a pure rotation,
        // giving about (1,0,0) locally. Its cross product with Z is (0,-1,0), so crossedMid lies
        // 0.1 to the local -Y side of the curve's normalized midpoint.
        var crossDirection = totalTransform.Inverse.OfPoint(referenceLine.Direction)
                                           .CrossProduct(XYZ.BasisZ)
                                           .Multiply(0.1);
        var crossedMid = referenceMid.Add(crossDirection);

        // Geometry is read for the active view without references or hidden objects, then moved
        // into the aligned frame.
        GeometryElement? totalGeometry = targetElement.get_Geometry(new Options
        {
            ComputeReferences = false,
            IncludeNonVisibleObjects = false,
            View = _activeView,
        }).GetTransformed(totalTransform.Inverse);

        // The geometry is re-aligned to the top planar face near crossedMid and measured in that
        // final frame. It is returned with the combined transform that maps it back to model
        // coordinates.
        var intersectTransform = GetGeometryTransform(crossedMid, totalGeometry);

        var intersectedGeometry = totalGeometry.GetTransformed(intersectTransform.Inverse);
        var intersectTotalTransform = totalTransform.Multiply(intersectTransform);
        var boundingBox = GetElementBoundingBox(intersectedGeometry, Transform.Identity);

        return new BoundingBox(boundingBox, intersectTotalTransform);
    }

    /// <summary>
    /// Re-expresses the geometry in the inverse of transform, takes its outline and maps the two
    /// corners back. With the Identity used by the caller, Min and Max are simply the outline
    /// corners.
    /// </summary>
    private BoundingBoxXYZ GetElementBoundingBox(GeometryElement targetGeometryElement, Transform transform)
    {
        var inverseTransform = transform.Inverse;
        var geometryElement = targetGeometryElement.GetTransformed(inverseTransform);

        var outline = GetSolidElementsOutline(geometryElement);

        var min = transform.OfPoint(outline.MinimumPoint);
        var max = transform.OfPoint(outline.MaximumPoint);
        var boundingBox = new BoundingBoxXYZ
        {
            Transform = transform,
            Min = min,
            Max = max
        };

        return boundingBox;
    }

    /// <summary>
    /// Merges the extents of solids, lines, and solids nested in geometry instances, where instance
    /// geometry is in its placed position. Other geometry kinds are ignored, and null is returned
    /// when nothing contributed.
    /// </summary>
    private Outline? GetSolidElementsOutline(GeometryElement targetGeometryElement)
    {
        if (targetGeometryElement is null) return null;

        Outline? outline = null;

        foreach (var geometry in targetGeometryElement)
        {
            if (geometry is Solid solid)
            {
                outline = GetOutlineFromSolid(outline, solid);
            }
            else if (geometry is Line line)
            {
                var lineOutline = GetOutlineFromLine(outline, line);

                if (outline is null)
                    outline = lineOutline;
                else
                {
                    outline.AddPoint(lineOutline.MinimumPoint);
                    outline.AddPoint(lineOutline.MaximumPoint);
                }
            }
            else if (geometry is GeometryInstance instance)
            {
                var geometryElement = instance.GetInstanceGeometry();

                foreach (var geometryObject in geometryElement)
                {
                    if (geometryObject is Solid solidObj)
                    {
                        outline = GetOutlineFromSolid(outline, solidObj);
                    }
                }
            }
        }

        return outline;
    }

    /// <summary>
    /// Builds an axis-aligned box around the line's end points, widening any axis whose extent is
    /// under 0.1 by 0.05 on each side. A line from (0,0,0) to (5,0,0) yields min (0,-0.05,-0.05)
    /// and max (5,0.05,0.05).
    /// </summary>
    private Outline GetOutlineFromLine(Outline? currentOutline, Line line)
    {
        var start = line.GetEndPoint(0);
        var end = line.GetEndPoint(1);

        var epsilon = 0.1;

        var minX = Math.Min(start.X, end.X);
        var maxX = Math.Max(start.X, end.X);
        if (Math.Abs(minX - maxX) < epsilon)
        {
            minX -= epsilon / 2;
            maxX += epsilon / 2;
        }

        var minY = Math.Min(start.Y, end.Y);
        var maxY = Math.Max(start.Y, end.Y);
        if (Math.Abs(minY - maxY) < epsilon)
        {
            minY -= epsilon / 2;
            maxY += epsilon / 2;
        }

        var minZ = Math.Min(start.Z, end.Z);
        var maxZ = Math.Max(start.Z, end.Z);
        if (Math.Abs(minZ - maxZ) < epsilon)
        {
            minZ -= epsilon / 2;
            maxZ += epsilon / 2;
        }

        var minPt = new XYZ(minX, minY, minZ);
        var maxPt = new XYZ(maxX, maxY, maxZ);

        return new Outline(minPt, maxPt);
    }

    /// <summary>
    /// The solid's box is stored in its own transform, so Min and Max are mapped through it before
    /// merging. Corners outside Revit's allowed coordinate range are dropped, and a null solid or
    /// null box leaves the outline unchanged.
    /// </summary>
    private static Outline? GetOutlineFromSolid(Outline? targetOutline, Solid? targetGeoSolid)
    {
        if (targetGeoSolid is null) return targetOutline;

        var geoSolidBoundingBox = targetGeoSolid.GetBoundingBox();

        if (geoSolidBoundingBox is not null)
        {
            var geoSolidTransform = geoSolidBoundingBox.Transform;
            geoSolidBoundingBox.Enabled = true;
            var min = geoSolidTransform.OfPoint(geoSolidBoundingBox.Min);
            var max = geoSolidTransform.OfPoint(geoSolidBoundingBox.Max);
            if (XYZ.IsWithinLengthLimits(min) && XYZ.IsWithinLengthLimits(max))
            {
                if (targetOutline is null)
                    targetOutline = new(min, max);
                else
                {
                    targetOutline.AddPoint(min);
                    targetOutline.AddPoint(max);
                }
            }
        }

        return targetOutline;
    }
}
