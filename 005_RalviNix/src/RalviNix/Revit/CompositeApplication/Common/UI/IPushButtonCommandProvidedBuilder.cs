/*
 * Second step of a button build, reached once a command is set: chains command parameters, id,
 * tooltip, descriptions, images and help, then AddButton returns the TBack parent builder.
 */
using System;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace RalviNix.Revit.CompositeApplication.Common.UI;

public interface IPushButtonCommandProvidedBuilder<out TBack>
{
    /// <summary>
    /// Parameters are name and value strings, matching the string dictionary in
    /// IRibbonCommandAction.CommandParameters.
    /// </summary>
    IPushButtonCommandProvidedBuilder<TBack> AddCommandParameter(string name, string value);

    IPushButtonCommandProvidedBuilder<TBack> Id(Guid id);

    IPushButtonCommandProvidedBuilder<TBack> Tooltip(string tooltip);

    /// <summary>
    /// Each image setter takes either a ready BitmapImage or an assembly plus a resource name.
    /// </summary>
    IPushButtonCommandProvidedBuilder<TBack> TooltipImage(BitmapImage tooltipImage);

    IPushButtonCommandProvidedBuilder<TBack> TooltipImage(Assembly assembly, string resourceName);

    IPushButtonCommandProvidedBuilder<TBack> LongDescription(string longDescription);

    IPushButtonCommandProvidedBuilder<TBack> Image(BitmapImage image);

    IPushButtonCommandProvidedBuilder<TBack> Image(Assembly assembly, string resourceName);

    IPushButtonCommandProvidedBuilder<TBack> LargeImage(BitmapImage image);

    IPushButtonCommandProvidedBuilder<TBack> LargeImage(Assembly assembly, string resourceName);

    /// <summary>
    /// The help type chooses how helpPath is read, for example as a URL or a CHM file entry.
    /// </summary>
    IPushButtonCommandProvidedBuilder<TBack> Help(Ribbon.ContextualHelpType helpType, string helpPath);

    TBack AddButton();
}
