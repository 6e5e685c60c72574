/*
 * Estimates how large a dimension's text is in a view, scaled by the view scale.
 * MeasureDimensionText reads the font family, size, style flags and width factor from the
 * DimensionType parameters. It builds a GDI+ font in points and measures the string on a screen
 * graphics context. It then converts the measured size to feet with the screen DPI and the view
 * scale. GetDpi and GetStringSize each open and dispose their own screen graphics object.
 */
using System;
using System.Drawing;
using App.Resources;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate;

internal class TextMeasure
{
    public SizeF MeasureDimensionText(string value, DimensionType dimensionType, View view)
    {
        Parameter paramText = dimensionType.get_Parameter(BuiltInParameter.TEXT_FONT);
        Parameter paramSize = dimensionType.get_Parameter(BuiltInParameter.TEXT_SIZE);
        Parameter paramBold = dimensionType.get_Parameter(BuiltInParameter.TEXT_STYLE_BOLD);
        Parameter paramItalic = dimensionType.get_Parameter(BuiltInParameter.TEXT_STYLE_ITALIC);
        Parameter paramUnderline = dimensionType.get_Parameter(BuiltInParameter.TEXT_STYLE_UNDERLINE);
        Parameter paramTextWidth = dimensionType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);

        // Without a font parameter, the family falls back to a name from the string resources.
        string fontFamily = paramText?.AsString() ?? StringResources.fb();
        double fontSize = paramSize?.AsDouble() ?? 0;
        // Each style flag is on only when its parameter exists and holds 1; a missing parameter
        // gives false.
        bool isBold = paramBold?.AsInteger() == 1;
        bool isItalic = paramItalic?.AsInteger() == 1;
        bool isUnderline = paramUnderline?.AsInteger() == 1;

        double verticalTextPadding = 0;
        double horizontalTextPadding = 0;
        // The width factor defaults to 1 when the type lacks it, and height is never scaled.
        double widthScale = paramTextWidth?.AsDouble() ?? 1;
        double heightScale = 1;

        var fontStyle = FontStyle.Regular;
        if (isBold)
        {
            fontStyle |= FontStyle.Bold;
        }

        if (isItalic)
        {
            fontStyle |= FontStyle.Italic;
        }

        if (isUnderline)
        {
            fontStyle |= FontStyle.Underline;
        }

        float fontSizeInFeet = (float)fontSize * 12;
        PointF dpiInfo = GetDpi();
        float pointSize = 72;
        // Size in feet times 12 gives inches, then times 72: a 0.0078125 ft size becomes 0.09375
        // in and a 6.75 pt font.
        var fontSizeInPt = (float)(fontSize * 12 * pointSize);
        var font = new Font(fontFamily, fontSizeInPt, fontStyle);
        int viewScale = view.Scale;
        SizeF textSize = GetStringSize(value, font);

        // Pixels divided by DPI give inches, and dividing by 12 gives feet: 192 px at 96 DPI is 2
        // in, or about 0.1667 ft, and at view scale 50 that becomes about 8.33 ft.
        double normalWidthInPixels = textSize.Width / dpiInfo.X;
        double pxToFeetWidth = normalWidthInPixels / 12;
        // Both paddings are zero, so only the width factor and the view scale change the measured
        // size.
        double widthValue = ((pxToFeetWidth * widthScale) + (horizontalTextPadding * 2)) * viewScale;

        double normalHeightInPixels = textSize.Height / dpiInfo.Y;
        double pxToFeetHeight = normalHeightInPixels / 12;
        double heightValue = ((pxToFeetHeight * heightScale) + (verticalTextPadding * 2)) * viewScale;
        return new SizeF((float)widthValue, (float)heightValue);
    }

    private PointF GetDpi()
    {
        // A graphics object for the zero window handle reports the DPI of the screen device.
        using var g = Graphics.FromHwnd(IntPtr.Zero);
        return new PointF(g.DpiX, g.DpiY);
    }

    private SizeF GetStringSize(string text, Font font)
    {
        using var g = Graphics.FromHwnd(IntPtr.Zero);
        return g.MeasureString(text, font);
    }
}
