/*
 * Computes the bounding box of a Revit dimension's or dimension segment's drawn text in the active
 * view. The drawn text is built first: the override, or prefix, value and suffix, with any "above"
 * text as a preceding line. TextMeasure then sizes it. A local frame is chosen from the dimension
 * type's reading convention: the view's rotation for horizontal reading, or
 * CalculateDimensionTransform otherwise. Two box corners are laid out around the text position in
 * that frame, picked by whether the dimension line runs along the view's up axis, its right axis,
 * or neither. "Below" text, when present, widens the box before it is returned with its frame.
 */
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using Autodesk.Revit.DB;
using Serilog;
using SizeF = System.Drawing.SizeF;

namespace RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate;

internal class DimensionBoundingBoxCalculator
{
    /// <summary>
    /// The view's bounding-box transform with its origin removed, so it only rotates points; it is
    /// computed once per calculator and used for horizontally read dimensions.
    /// </summary>
    private readonly Transform _viewTransform;
    private readonly View _activeView;
    private readonly ILogger _logger;

    public DimensionBoundingBoxCalculator(View view, ILogger logger)
    {
        this._activeView = view;
        _viewTransform = _activeView.get_BoundingBox(_activeView).Transform;
        // Pre-multiplying by a translation of minus the origin cancels the translation part,
        // leaving a pure rotation: T(p) = Rp + O, then minus O gives Rp.
        _viewTransform = Transform.CreateTranslation(_viewTransform.Origin * -1).Multiply(_viewTransform);
        this._logger = logger;
    }

    /// <summary>
    /// Calculates the bounding box of dimension segment
    /// </summary>
    /// <param name="segment">The dimension segment</param>
    /// <returns>A bounding box of the dimension</returns>
    public BoundingBox? Calculate(DimensionSegment segment, Dimension dimension)
    {
        // A segment supplies its own text, position and below text, while the owning dimension
        // supplies the type, curve and id.
        return Calculate(GetDrawnText(segment), segment.TextPosition, dimension, segment.Below);
    }

    /// <summary>
    /// Calculates the bounding box of dimension
    /// </summary>
    /// <param name="dimension">The dimension</param>
    /// <returns>A bounding box of the dimension</returns>
    public BoundingBox? Calculate(Dimension dimension)
    {
        return Calculate(GetDrawnText(dimension), dimension.TextPosition, dimension, dimension.Below);
    }

    /// <summary>
    /// Calculates the bounding box of dimension
    /// </summary>
    /// <param name="dimension">The dimension</param>
    /// <returns>A bounding box of the dimension</returns>
    public BoundingBox? Calculate(string value, XYZ textPosition, Dimension dimension, string? below = null)
    {
        // Check if the dimension is null and log a warning if so
        if (dimension == null)
        {
            _logger.Warning(ExceptionMsg.EXCEPTION_DIM_NULL);
            return null;
        }

        // If the textPosition is null, log a warning message and return null
        if (textPosition == null)
        {
            _logger.Warning($"{ExceptionMsg.EXCEPTION_DIM_TEXT_POSITION_NULL}{dimension.Id}{ExceptionMsg.EXCEPTION_DIM_CAPABILITY}");
            return null;
        }

        // Measure the text of the dimension
        var measure = new TextMeasure();
        // The measured width and height are added directly to local-frame coordinates in every
        // branch below.
        var textSize = measure.MeasureDimensionText(value, dimension.DimensionType, _activeView);

        // Check the convention of the dimension
        var convention = (DimensionReadConvention)(dimension.DimensionType.get_Parameter(BuiltInParameter.DIM_TEXT_READING_CONVENTION_PARAM)?.AsInteger() ?? -1);

        // A horizontal reading convention keeps text aligned with the view axes; any other value,
        // including a missing parameter read as -1, uses the per-dimension transform.
        Transform transform = Transform.Identity;
        if (convention == DimensionReadConvention.Horizontal)
            transform = _viewTransform;
        else
            transform = dimension.CalculateDimensionTransform(_activeView);

        // p1 is the text position in the local frame. Every branch below overwrites p2 and p3 as
        // two opposite corners of the text box in that frame.
        var p1 = transform.Inverse.OfPoint(textPosition);
        XYZ p2 = textPosition;
        XYZ p3 = textPosition;

        // A curve that is not a Line, such as an arc, falls back to the world X axis for the
        // direction tests.
        var dimensionDirection = (dimension.Curve as Line)?.Direction ?? XYZ.BasisX;

        // The absolute dot product near 1 means the dimension line runs parallel to the view's up
        // axis in either sense.
        if (Math.Abs(dimensionDirection.DotProduct(_activeView.UpDirection)).IsAlmostEqual(1))
        {
            if (
                convention == DimensionReadConvention.RightThenUp
                || convention == DimensionReadConvention.UpThenRight
            )
            {
                // Centred horizontally on p1 and hanging down by the text height. With width 4 and
                // height 1 at p1 = (0,0), the corners are (2,0) and (-2,-1).
                p2 = p1 + (XYZ.BasisX * textSize.Width) / 2;
                p3 = p1 - (XYZ.BasisX * textSize.Width) / 2 - (XYZ.BasisY * textSize.Height);
            }
            else if (convention == DimensionReadConvention.Horizontal)
            {
                // The text ends at p1 and is centred on it vertically. With width 4 and height 1,
                // the corners are (0,-0.5) and (-4,0.5).
                p2 = p1 - (XYZ.BasisY * textSize.Height) / 2;
                p3 = p1 - (XYZ.BasisX * textSize.Width) + (XYZ.BasisY * textSize.Height) / 2;
            }
            else
            {
                // The text is centred on p1 horizontally and extends upward by its height.
                p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
                p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
            }
        }
        else if (Math.Abs(dimensionDirection.DotProduct(_activeView.RightDirection)).IsAlmostEqual(1))
        {
            // For a dimension line along the view's right axis, the text is centred on p1 and sits
            // above it.
            p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
            p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
        }
        else
        {
            if (convention == DimensionReadConvention.Horizontal)
            {
                // The cross product with the view direction gives an in-plane perpendicular to the
                // dimension line. After correction, its sign against the view's right axis decides
                // whether the text starts at p1 and runs right, or ends at p1.
                var rightDirection = dimensionDirection.CrossProduct(_activeView.ViewDirection);
                rightDirection = rightDirection.CorrectUpDirectionVector(_activeView);
                if (rightDirection.DotProduct(_activeView.RightDirection) > 0)
                {
                    p2 = p1;
                    p3 = p1 + (XYZ.BasisX * textSize.Width) + (XYZ.BasisY * textSize.Height);
                }
                else
                {
                    p2 = p1 - (XYZ.BasisX * textSize.Width);
                    p3 = p1 + (XYZ.BasisY * textSize.Height);
                }
            }
            else if (convention == DimensionReadConvention.LeftThenUp)
            {
                var upDirection = dimensionDirection.CrossProduct(_activeView.ViewDirection);
                upDirection = upDirection.CorrectUpDirectionVector(_activeView);
                // The sign of the local Y axis against the view's right axis decides whether the
                // text sits above or below p1.
                if (transform.BasisY.DotProduct(_activeView.RightDirection) < 0)
                {
                    p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
                    p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
                }
                else
                {
                    p2 = p1 - (XYZ.BasisX * textSize.Width) / 2 - (XYZ.BasisY * textSize.Height);
                    p3 = p1 + (XYZ.BasisX * textSize.Width) / 2;
                }
            }
            else if (convention == DimensionReadConvention.RightThenUp)
            {
                // This test is the opposite sign of the LeftThenUp case, so the two conventions
                // mirror each other.
                if (transform.BasisY.DotProduct(_activeView.RightDirection) > 0)
                {
                    p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
                    p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
                }
                else
                {
                    p2 = p1 - (XYZ.BasisX * textSize.Width) / 2 - (XYZ.BasisY * textSize.Height);
                    p3 = p1 + (XYZ.BasisX * textSize.Width) / 2;
                }
            }
            else
            {
                // Any remaining convention places the text centred above p1.
                p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
                p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
            }
        }

        // Below text is anchored at the text position projected onto the dimension line and
        // expressed in the local frame. For a non-line curve, or a failed projection, p1 or the
        // raw position is used instead.
        if (!string.IsNullOrEmpty(below))
        {
            var transformedClosestOnLine = dimension.Curve is Line line ? transform.Inverse.OfPoint((line.Project(textPosition)?.XYZPoint ?? textPosition)) : p1;
            var belowSize = measure.MeasureDimensionText(below, dimension.DimensionType, _activeView);
            (p2, p3) = IncludeTextBelow(p2, p3, transformedClosestOnLine, belowSize);
        }

        // p2 and p3 are not ordered per component; only IncludeTextBelow sorts them, and only when
        // below text exists.
        return new BoundingBox(p2, p3, transform);
    }

    internal static string GetDrawnText(Dimension dimension)
    {
        // A value override replaces the prefix, value and suffix entirely. Otherwise empty parts
        // are dropped before joining, so prefix "A", value "10" and no suffix give "A 10".
        var baseText = string.IsNullOrEmpty(dimension.ValueOverride)
            ? string.Join(" ", new[] { dimension.Prefix, GetDrawnValue(dimension), dimension.Suffix }.Where(t => !string.IsNullOrEmpty(t)))
            : dimension.ValueOverride;

        return WithTextAbove(baseText, dimension.Above);
    }

    internal static string GetDrawnText(DimensionSegment segment)
    {
        // Segments use ValueString directly, without the unit reformatting that GetDrawnValue
        // applies to whole dimensions.
        var baseText = string.IsNullOrEmpty(segment.ValueOverride) ? string.Join(" ", new[] { segment.Prefix, segment.ValueString, segment.Suffix }.Where(t => !string.IsNullOrEmpty(t))) : segment.ValueOverride;

        return WithTextAbove(baseText, segment.Above);
    }

    private static string WithTextAbove(string line, string above)
    {
        // Above text becomes a separate first line, so the measured height covers both lines.
        return string.IsNullOrEmpty(above) ? line : above + "\n" + line;
    }

    // Revit might draw the dimension text using project unit while the FormatOptions stored on DimensionType used to have different unit.
    // This has to be handled to in order for the bounding box to be correct.
    internal static string GetDrawnValue(Dimension dimension)
    {
        // The code falls back to ValueString when the type uses default formatting, the dimension
        // has no single value, or the spec id is missing or empty.
        var formatOptions = dimension.DimensionType.GetUnitsFormatOptions();
        var specTypeId = dimension.DimensionType.GetSpecTypeId();

        if (formatOptions.UseDefault || !dimension.Value.HasValue || specTypeId == null || specTypeId.Empty())
            return dimension.ValueString;

        var units = dimension.Document.GetUnits();

        // The type's format options replace the project's options for this spec only in this Units
        // object. They are used just for the Format call below and are not written back to the
        // document.
        units.SetFormatOptions(specTypeId, formatOptions);

        return UnitFormatUtils.Format(units, specTypeId, dimension.Value!.Value, false);
    }

    private static (XYZ textBoxMin, XYZ textBoxMax) IncludeTextBelow(XYZ min, XYZ max, XYZ lineAnchor, SizeF belowSize)
    {
        // Ensure that the max and min are valid geometrically
        var correctMin = new XYZ(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
        var correctMax = new XYZ(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
        (var xMin, var xMax) = OppositeSpan(correctMin.X - lineAnchor.X, correctMax.X - lineAnchor.X, belowSize.Width);
        (var yMin, var yMax) = OppositeSpan(correctMin.Y - lineAnchor.Y, correctMax.Y - lineAnchor.Y, belowSize.Height);
        // Offsets are taken relative to the line anchor on each axis. The result grows only where
        // the below text reaches past the sorted box, and the Z values are kept.
        return (new XYZ(Math.Min(correctMin.X, lineAnchor.X + xMin), Math.Min(correctMin.Y, lineAnchor.Y + yMin), correctMin.Z),
            new XYZ(Math.Max(correctMax.X, lineAnchor.X + xMax), Math.Max(correctMax.Y, lineAnchor.Y + yMax), correctMax.Z));
    }

    /// <summary>
    ///     Returns a span fitting span for the text below if the specified `size` of it to next to the low and high
    /// </summary>
    private static (double, double) OppositeSpan(double low, double high, double size)
    {
        // With low -1 and high 3, the centre is 1 and a quarter of the span is 1, so the test
        // fails and (-size, 0) places the text on the side opposite the box. With low -2 and high
        // 2, the centre is 0 and the text is centred on the anchor.
        var center = (low + high) / 2;
        if (Math.Abs(center) < (high - low) / 4)
            return (-size / 2, size / 2);
        return center > 0 ? (-size, 0) : (0, size);
    }
}
