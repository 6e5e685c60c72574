using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using Autodesk.Revit.DB;
using Serilog;

namespace RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate;

/// <summary>
/// Estimates the box that dimension text covers in a view. The box is built from the text position
/// and the measured text size.
/// </summary>
internal class DimensionBoundingBoxCalculator
{
    private readonly Transform _viewTransform;
    private readonly View _activeView;
    private readonly ILogger _logger;

    public DimensionBoundingBoxCalculator(View view, ILogger logger)
    {
        this._activeView = view;
        // The view's bounding box transform gives the view axes.
        _viewTransform = _activeView.get_BoundingBox(_activeView).Transform;
        // Undoing the origin translation leaves only the orientation. Points are then mapped into
        // view-aligned axes without being shifted.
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
        return Calculate(segment.ValueString, segment.TextPosition, dimension);
    }

    /// <summary>
    /// Calculates the bounding box of dimension
    /// </summary>
    /// <param name="dimension">The dimension</param>
    /// <returns>A bounding box of the dimension</returns>
    public BoundingBox? Calculate(Dimension dimension)
    {
        return Calculate(dimension.ValueString, dimension.TextPosition, dimension);
    }

    /// <summary>
    /// Calculates the bounding box of dimension
    /// </summary>
    /// <param name="dimension">The dimension</param>
    /// <returns>A bounding box of the dimension</returns>
    public BoundingBox? Calculate(string value, XYZ textPosition, Dimension dimension)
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
        var textSize = measure.MeasureDimensionText(value, dimension.DimensionType, _activeView);

        // Check the convention of the dimension
        var convention = (DimensionReadConvention)(dimension.DimensionType.get_Parameter(BuiltInParameter.DIM_TEXT_READING_CONVENTION_PARAM)?.AsInteger() ?? -1);

        Transform transform = Transform.Identity;
        if (convention == DimensionReadConvention.Horizontal)
            transform = _viewTransform;
        else
            transform = dimension.CalculateDimensionTransform(_activeView);

        // p1 is the text position in the transform's local frame. The corners are built in that
        // frame, and the transform goes into the box with them.
        var p1 = transform.Inverse.OfPoint(textPosition);
        XYZ p2 = textPosition;
        XYZ p3 = textPosition;

        // Curves that are not lines fall back to the X axis as their direction.
        var dimensionDirection = (dimension.Curve as Line)?.Direction ?? XYZ.BasisX;

        // This branch handles dimension lines parallel to the view's up direction.
        if (Math.Abs(dimensionDirection.DotProduct(_activeView.UpDirection)).IsAlmostEqual(1))
        {
            if (
                convention == DimensionReadConvention.RightThenUp
                || convention == DimensionReadConvention.UpThenRight
            )
            {
                p2 = p1 + (XYZ.BasisX * textSize.Width) / 2;
                p3 = p1 - (XYZ.BasisX * textSize.Width) / 2 - (XYZ.BasisY * textSize.Height);
            }
            else if (convention == DimensionReadConvention.Horizontal)
            {
                p2 = p1 - (XYZ.BasisY * textSize.Height) / 2;
                p3 = p1 - (XYZ.BasisX * textSize.Width) + (XYZ.BasisY * textSize.Height) / 2;
            }
            else
            {
                // The text is centred on the position and sits above it. For example, with width 2
                // and height 1, p2 = p1 - (1,0) and p3 = p1 + (1,1).
                p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
                p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
            }
        }
        else if (Math.Abs(dimensionDirection.DotProduct(_activeView.RightDirection)).IsAlmostEqual(1))
        {
            p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
            p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
        }
        else
        {
            if (convention == DimensionReadConvention.Horizontal)
            {
                // This is the normal to the dimension within the view plane. Its side relative to
                // the view's right direction decides whether the text extends right or left of p1.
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
                // The sign of the transform's Y axis against the view's right direction decides
                // whether the text lies above or below the position.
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
                p2 = p1 - (XYZ.BasisX * textSize.Width) / 2;
                p3 = p1 + (XYZ.BasisX * textSize.Width) / 2 + (XYZ.BasisY * textSize.Height);
            }
        }

        return new BoundingBox(p2, p3, transform);
    }
}
