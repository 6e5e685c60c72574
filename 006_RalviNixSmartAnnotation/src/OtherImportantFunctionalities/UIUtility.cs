/*
 * UI helpers for WPF text measurement and Revit InfoCenter balloon notifications.
 */
using RalviNix.SmartAnnotation;
using Autodesk.Internal.InfoCenter;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Windows;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities;

internal static class UiUtility
{
    /// <summary>
    /// Measures text in the TextBlock's font, size and DPI, wrapped to the block's width minus its
    /// left and right margins, and returns the resulting width and height.
    /// </summary>
    public static Size MeasureString(this TextBlock textBlock, string text)
    {
        var formattedText = new FormattedText(text,
            CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(textBlock.FontFamily, textBlock.FontStyle,
                textBlock.FontWeight, textBlock.FontStretch), textBlock.FontSize,
            Brushes.Black, new NumberSubstitution(), VisualTreeHelper.GetDpi(textBlock)
                .PixelsPerDip);
        formattedText.MaxTextWidth = textBlock.Width - (textBlock.Margin.Right + textBlock.Margin.Left);
        return new Size(formattedText.Width, formattedText.Height);
    }

    /// <summary>
    /// Shows a new favorite InfoCenter item whose category is the title and whose title and tooltip
    /// are the text; the handler, if given, runs when the item is clicked.
    /// </summary>
    public static void ShowBalloonTip(string title, string text, EventHandler<ResultClickEventArgs>? onClick = null)
    {
        var item = new ResultItem();
        item.Category = title;
        item.Title = text;
        item.TooltipText = text;
        item.IsNew = true;
        item.IsFavorite = true;
        if (onClick != null) item.ResultClicked += onClick;
        ComponentManager.InfoCenterPaletteManager
            .ShowBalloon(item);
    }
}
