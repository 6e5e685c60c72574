/*
 * A mutable box with corners, center, axes, size and padding, plus the Padding type that gives
 * extra space on each side.
 */
namespace RalviNix.SmartAnnotation.Models;

using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.RevitJsonModels;
using SmartAnnotation.Extensions;

public class BoundingBox2D
{
    public XYZ Min { get; set; }

    public XYZ Max { get; set; }

    public XYZ Center { get; set; }

    public BoundingBoxType Type { get; init; }

    public XYZ BasisX { get; set; }

    public XYZ BasisY { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public Padding Padding { get; set; }

    [Obsolete]
    public IEnumerable<XYZ> Points { get; set; }

    /// <summary>
    /// Translates the box by adding the vector to Min, Max, Center and any Points; width, height
    /// and axes stay as they are.
    /// </summary>
    internal void Move(XYZ vector)
    {
        Min += vector;
        Max += vector;
        Center += vector;
        if (Points != null)
        {
            Points = Points.Select(p => p = p + vector).ToList();
        }
    }
}

public class Padding
{
    /// <summary>
    /// Returns a new instance on each read, so changing one zero padding does not affect others.
    /// </summary>
    public static Padding Zero => new Padding(0, 0, 0, 0);

    /// <summary>
    /// Arguments run top, right, bottom, left.
    /// </summary>
    public Padding(double top, double right, double bottom, double left)
    {
        Top = top;
        Right = right;
        Bottom = bottom;
        Left = left;
    }

    public Padding()
    {

    }
    public double Top { get; set; }

    public double Right { get; set; }

    public double Left { get; set; }

    public double Bottom { get; set; }
}
