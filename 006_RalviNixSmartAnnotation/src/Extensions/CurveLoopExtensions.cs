/*
 * Turns curve loops made only of lines into line lists, either unchanged or projected onto a view
 * plane, and finds a loop's centre from its tessellated points. Any non-line curve makes both list
 * conversions throw.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;

namespace RalviNix.SmartAnnotation.Extensions;

internal static class CurveLoopExtensions
{
    public static List<Line> ProjectLinesToPlane(this CurveLoop curves, ViewPlane plane)
    {
        var projectedLines = new List<Line>();

        foreach (var curve in curves)
        {
            if (curve is Line curveLine)
            {
                var projectedLine = curveLine.ProjectLineToPlane(plane);

                // Lines whose projection yields null are left out, so the result can be shorter
                // than the loop.
                if (projectedLine is not null)
                {
                    projectedLines.Add(projectedLine);
                }
            }
            else
            {
                throw new Exception("Unexpected Line");
            }
        }

        return projectedLines;
    }

    public static List<Line> ToLines(this CurveLoop curves)
    {
        var projectedLines = new List<Line>();

        foreach (var curve in curves)
        {
            if (curve is Line curveLine)
            {
                projectedLines.Add(curveLine);
            }
            else
            {
                throw new Exception("Unexpected Line");
            }
        }

        return projectedLines;
    }

    public static XYZ? GetCurveLoopCenter(this CurveLoop loop)
    {
        // Null or empty loops return null.
        if (loop is null || loop.NumberOfCurves() == 0) return null;

        var boundingBox = new BoundingBoxXYZ();
        // The box starts inverted, so the first tessellated point sets both corners. The centre is
        // the midpoint of the extremes; for example, a square loop from (0,0,0) to (2,2,0) gives
        // (1,1,0).
        boundingBox.Min = new XYZ(double.MaxValue,
                                  double.MaxValue,
                                  double.MaxValue);

        boundingBox.Max = new XYZ(double.MinValue,
                                  double.MinValue,
                                  double.MinValue);
        foreach (var curve in loop)
        {
            var points = curve.Tessellate();
            
            foreach (var point in points)
            {
                boundingBox.Min = new XYZ(Math.Min(boundingBox.Min.X, point.X),
                                          Math.Min(boundingBox.Min.Y, point.Y),
                                          Math.Min(boundingBox.Min.Z, point.Z));

                boundingBox.Max = new XYZ(Math.Max(boundingBox.Max.X, point.X),
                                          Math.Max(boundingBox.Max.Y, point.Y),
                                          Math.Max(boundingBox.Max.Z, point.Z));
            }
        }

        return (boundingBox.Min + boundingBox.Max) * 0.5;

    }
}
