/*
 * Ribbon button that can sit in a panel or a stack, carrying a title, id, tooltip text and image,
 * long description, action, two images and contextual help.
 */
using System;
using System.Windows.Media.Imaging;

namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface IPushButton : IPanelItem, IStackedItemsItem, ITitledObject, IIdentifiedItem
{
    string Tooltip { get; }

    BitmapImage TooltipImage { get; }

    string LongDescription { get; }

    IRibbonAction Action { get; }

    BitmapImage Image { get; }

    BitmapImage LargeImage { get; }

    IContextualHelp Help { get; }
}
