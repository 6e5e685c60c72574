using System;
using System.Drawing;
using System.Linq;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using Autodesk.Revit.DB;
using Serilog;
using BoundingBox = RalviNix.SmartAnnotation.Models.BoundingBox;

namespace RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate
{
    /// <summary>
    ///     Good source of explanation of how dimension text is displayed depending on the builtin convention is available at
    ///     https://help.autodesk.com/cloudhelp/2021/ENU/Revit-Customize/files/GUID-0A937500-8CDC-4BEA-88F5-212C5DC6552F.htm
    ///     The dimension text is must displayed with its line orientation, unless it cannot fit (and when it does not violate
    ///     the Horizontal and vertical convention).
    ///     For example if a text happened to display set on a 45 degree line, axis aligned box might not serve our purpose,
    ///     So we apply dimension-line transform to the cartesian box that includes the
    ///     text (prefix + value + suffix + above + below) and finally calculate the (axis aligned) box of the transformed box.
    /// </summary>
    internal class DimensionBoundingBoxCalculator
    {
        private readonly View _activeView;
        private readonly Transform _viewTransform;
        private readonly ILogger _logger;

        public DimensionBoundingBoxCalculator(View view, ILogger logger)
        {
            this._activeView = view;
            this._viewTransform = this._activeView.get_BoundingBox(this._activeView).Transform;
            // Strips the translation so the view transform only rotates. Inverse.OfPoint then maps
            // model points into view-aligned axes with no origin offset.
            this._viewTransform = Transform.CreateTranslation(this._viewTransform.Origin * -1).Multiply(this._viewTransform);
            this._logger = logger;
        }

        public BoundingBox Calculate(DimensionSegment segment, Dimension dimension)
        {
            return this.Calculate(GetDrawnText(segment), segment.Below, segment.TextPosition, dimension);
        }

        public BoundingBox Calculate(Dimension dimension)
        {
            return this.Calculate(GetDrawnText(dimension), dimension.Below, dimension.TextPosition, dimension);
        }

        internal static string GetDrawnText(Dimension dimension)
        {
            // An override replaces prefix, value and suffix entirely. Empty parts are dropped, so
            // a missing prefix leaves no leading space, for example "1200 mm".
            var baseText = string.IsNullOrEmpty(dimension.ValueOverride)
                ? string.Join(" ", new[] { dimension.Prefix, GetDrawnValue(dimension), dimension.Suffix }.Where(t => !string.IsNullOrEmpty(t)))
                : dimension.ValueOverride;

            return WithTextAbove(baseText, dimension.Above);
        }

        internal static string GetDrawnText(DimensionSegment segment)
        {
            var baseText = string.IsNullOrEmpty(segment.ValueOverride) ? string.Join(" ", new[] { segment.Prefix, segment.ValueString, segment.Suffix }.Where(t => !string.IsNullOrEmpty(t))) : segment.ValueOverride;

            return WithTextAbove(baseText, segment.Above);
        }

        private static string WithTextAbove(string line, string above)
        {
            // The text above becomes its own first line, so the measured height covers both lines.
            return string.IsNullOrEmpty(above) ? line : above + "\n" + line;
        }

        // Revit might draw the dimension text using project unit while the FormatOptions stored on DimensionType used to have different unit.
        // This has to be handled to in order for the bounding box to be correct.
        internal static string GetDrawnValue(Dimension dimension)
        {
            var formatOptions = dimension.DimensionType.GetUnitsFormatOptions();
            var specTypeId = dimension.DimensionType.GetSpecTypeId();

            // Falls back to Revit's own string when the type uses project defaults, when there is
            // no numeric Value (as with multi-segment dimensions), or when there is no spec to
            // format with.
            if (formatOptions.UseDefault || !dimension.Value.HasValue || specTypeId == null || specTypeId.Empty())
                return dimension.ValueString;

            var units = dimension.Document.GetUnits();

            // Applies the type's format options for this spec so the value is formatted the way
            // the type draws it.
            units.SetFormatOptions(specTypeId, formatOptions);

            // false asks for display formatting rather than the editing form.
            return UnitFormatUtils.Format(units, specTypeId, dimension.Value!.Value, false);
        }

        /// <summary>
        ///     Returns the equivalent vector if the given direction vector is considered facing upwards or rightwards on the screen.
        /// </summary>
        /// <param name="direction">a non-unit (or unit) direction vector</param>
        /// <param name="viewDirection">a non-unit (or unit) view direction vector</param>
        /// <returns>
        ///     <para>
        ///         a unit vector if <paramref name="direction" /> is not perpendicular to
        ///         <paramref name="viewDirection" />.
        ///     </para>
        ///     If <paramref name="direction" /> and <paramref name="viewDirection" /> are parallel, then <paramref name="direction" /> is returned unchanged.
        /// </returns>
        internal static XYZ OnScreen(XYZ direction, XYZ viewDirection)
        {
            // Removes the component along the view direction. This assumes viewDirection has unit
            // length. For example, direction (1,0,1) with view (0,0,1) gives (1,0,0).
            var onScreen = direction - direction.DotProduct(viewDirection) * viewDirection;
            // A direction parallel to the view has no on-screen part, so it is returned as is and
            // is not normalized.
            return onScreen.GetLength() < 1e-9 ? direction : onScreen.Normalize();
        }

        public BoundingBox? Calculate(string text, string? below, XYZ textPosition, Dimension? dimension)
        {
            if (dimension == null)
            {
                _logger.Warning("Unable to calulate dimension bounding box. the give dimension is not valid");
                // Callers get null rather than an exception when the inputs are unusable.
                return null;
            }

            if (textPosition == null)
            {
                _logger.Warning(string.Format("Unable to calculate bounding box for dimension #{0}. the given text position is not valid", dimension.Id));
                return null;
            }

            var measurement = new TextMeasure();
            var measure = measurement.MeasureDimensionText(text, dimension.DimensionType, this._activeView);

            // -1 stands in when the type has no read-convention parameter.
            var convention = (DimensionReadConvention)(dimension.DimensionType.get_Parameter(BuiltInParameter.DIM_STYLE_READ_CONVENTION)?.AsInteger() ?? -1);

            var dimensionTransform = Transform.Identity;
            // Horizontal text always lies along the view axes, so only the view rotation applies.
            // Other conventions follow the dimension line.
            if (convention == DimensionReadConvention.Horizontal)
                dimensionTransform = this._viewTransform;
            else
                dimensionTransform = dimension.CalculateDimensionTransform(this._activeView);

            // Y-axis is the only consistent upward axis in the transformed coordinate system
            var transformedTextPosition = dimensionTransform.Inverse.OfPoint(textPosition);
            // Every branch below overwrites these values.
            XYZ textBoxMin = textPosition, textBoxMax = textPosition;

            // Non-line curves have no single direction, so they use BasisX.
            var direction = (dimension.Curve as Line)?.Direction ?? XYZ.BasisX;
            XYZ directionOnScreen = OnScreen(direction, this._activeView.ViewDirection);
            // The dimension line runs vertically on screen.
            if (Math.Abs(directionOnScreen.DotProduct(this._activeView.UpDirection)).IsAlmostEqual(1))
            {
                // Dim text displayed upwards
                if (convention == DimensionReadConvention.RightThenUp || convention == DimensionReadConvention.UpThenRight)
                {
                    textBoxMin = transformedTextPosition + XYZ.BasisX * (measure.Width / 2);
                    textBoxMax = transformedTextPosition - XYZ.BasisX * (measure.Width / 2) - XYZ.BasisY * measure.Height;
                }
                else if (convention == DimensionReadConvention.Horizontal)
                {
                    textBoxMin = transformedTextPosition - XYZ.BasisY * (measure.Height / 2);
                    // Horizontal text on a vertical line sits left of the text position and is
                    // centered on it vertically.
                    textBoxMax = transformedTextPosition - XYZ.BasisX * measure.Width + XYZ.BasisY * (measure.Height / 2);
                }
                else
                {
                    textBoxMin = transformedTextPosition - XYZ.BasisX * (measure.Width / 2);
                    // By default the text is centered on the position along X and rises by its
                    // height from the line.
                    textBoxMax = transformedTextPosition + XYZ.BasisX * (measure.Width / 2) + XYZ.BasisY * measure.Height;
                }
            }
            else if (Math.Abs(directionOnScreen.DotProduct(this._activeView.RightDirection)).IsAlmostEqual(1))
            {
                // Dim text displayed leftwards
                textBoxMin = transformedTextPosition - XYZ.BasisX * (measure.Width / 2);
                textBoxMax = transformedTextPosition + XYZ.BasisX * (measure.Width / 2) + XYZ.BasisY * measure.Height;
            }
            else
            {
                // Dim text is flipped (or not displayed upwards nor leftwards)
                if (convention == DimensionReadConvention.Horizontal)
                {
                    var upDirection = direction.CrossProduct(this._activeView.ViewDirection);
                    upDirection = upDirection.CorrectUpDirectionVector(this._activeView);
                    // Which way the corrected up direction points relative to the view's right
                    // decides whether the text extends right or left of the position.
                    if (upDirection.DotProduct(this._activeView.RightDirection) > 0)
                    {
                        textBoxMin = transformedTextPosition ;
                        textBoxMax = transformedTextPosition + XYZ.BasisX * measure.Width + XYZ.BasisY * measure.Height;
                    }
                    else
                    {
                        textBoxMin = transformedTextPosition - XYZ.BasisX * measure.Width;
                        textBoxMax = transformedTextPosition + XYZ.BasisY * measure.Height;
                    }
                }
                else if (convention == DimensionReadConvention.LeftThenUp)
                {
                    var upDirection = direction.CrossProduct(this._activeView.ViewDirection);
                    upDirection = upDirection.CorrectUpDirectionVector(this._activeView);
                    if (dimensionTransform.BasisY.DotProduct(this._activeView.RightDirection) < 0)
                    {
                        textBoxMin = transformedTextPosition - XYZ.BasisX * (measure.Width / 2);
                        textBoxMax = transformedTextPosition + XYZ.BasisX * (measure.Width / 2) + XYZ.BasisY * measure.Height;
                    }
                    else
                    {
                        textBoxMin = transformedTextPosition - XYZ.BasisX * (measure.Width / 2) - XYZ.BasisY * measure.Height;
                        textBoxMax = transformedTextPosition + XYZ.BasisX * (measure.Width / 2);
                    }
                }
                else if (convention == DimensionReadConvention.RightThenUp)
                {
                    // This is the opposite sign test from LeftThenUp. It decides whether the text
                    // extends up or down from the line.
                    if (dimensionTransform.BasisY.DotProduct(this._activeView.RightDirection) > 0)
                    {
                        textBoxMin = transformedTextPosition - XYZ.BasisX * (measure.Width / 2);
                        textBoxMax = transformedTextPosition + XYZ.BasisX * (measure.Width / 2) + XYZ.BasisY * measure.Height;
                    }
                    else
                    {
                        textBoxMin = transformedTextPosition - XYZ.BasisX * (measure.Width / 2) - XYZ.BasisY * measure.Height;
                        textBoxMax = transformedTextPosition + XYZ.BasisX * (measure.Width / 2);
                    }
                }
                else
                {
                    textBoxMin = transformedTextPosition - XYZ.BasisX * (measure.Width / 2);
                    textBoxMax = transformedTextPosition + XYZ.BasisX * (measure.Width / 2) + XYZ.BasisY * measure.Height;
                }
            }


            if (!string.IsNullOrEmpty(below))
            {
                // The text below is anchored at the text position's projection onto the dimension
                // line. It falls back to the text position itself when the projection is null or
                // the curve is not a Line.
                var transformedClosestOnLine = dimension.Curve is Line line ? dimensionTransform.Inverse.OfPoint((line.Project(textPosition)?.XYZPoint ?? textPosition)) : transformedTextPosition;
                var belowSize = measurement.MeasureDimensionText(below, dimension.DimensionType, this._activeView);
                (textBoxMin, textBoxMax) = IncludeTextBelow(textBoxMin, textBoxMax, transformedClosestOnLine , belowSize);
            }

            return new BoundingBox(textBoxMin, textBoxMax, dimensionTransform);
        }

        private static (XYZ textBoxMin, XYZ textBoxMax) IncludeTextBelow(XYZ min, XYZ max, XYZ lineAnchor, SizeF belowSize)
        {
            // Ensure that the max and min are valid geometrically
            var correctMin = new XYZ(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            // For example, the upward branch builds max with a smaller Y than min.
            var correctMax = new XYZ(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
            (var xMin, var xMax) = OppositeSpan(correctMin.X - lineAnchor.X, correctMax.X - lineAnchor.X, belowSize.Width);
            (var yMin, var yMax) = OppositeSpan(correctMin.Y - lineAnchor.Y, correctMax.Y - lineAnchor.Y, belowSize.Height);
            // Union of the main box with the span for the text below. Z stays as the main box's Z.
            return (new XYZ(Math.Min(correctMin.X, lineAnchor.X + xMin), Math.Min(correctMin.Y, lineAnchor.Y + yMin), correctMin.Z),
                new XYZ(Math.Max(correctMax.X, lineAnchor.X + xMax), Math.Max(correctMax.Y, lineAnchor.Y + yMax), correctMax.Z));
        }

        /// <summary>
        ///     Returns a span fitting span for the text below if the specified `size` of it to next to the low and high
        /// </summary>
        private static (double, double) OppositeSpan(double low, double high, double size)
        {
            var center = (low + high) / 2;
            // A box whose center lies within a quarter of its span from the anchor is treated as
            // straddling the line, and the text below is centered on the anchor. For example,
            // low=-0.5 and high=0.5 give center 0, which is less than 0.25, so the result is
            // (-size/2, size/2).
            if (Math.Abs(center) < (high - low) / 4)
                return (-size / 2, size / 2);
            // Otherwise the text below goes on the side opposite the main box. For example,
            // low=0.1 and high=0.5 give center 0.3, which is more than 0.1, so the result is
            // (-size, 0).
            return center > 0 ? (-size, 0) : (0, size);
        }
    }
}
