/*
 * Fluent builder for IWindowViewConfig: each method returns the builder so calls chain, and Build
 * returns the finished config. Most setters map one to one onto the config's properties, from size
 * limits to topmost, resize, sizing, state and style.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Window;

public interface IWindowViewConfigBuilder
{
    IWindowViewConfigBuilder Context(object context);

    IWindowViewConfigBuilder Title(string title);
    
    /// <summary>
    /// ViewId accepts a Guid or a string, though the config itself exposes ViewId as a nullable
    /// Guid.
    /// </summary>
    IWindowViewConfigBuilder ViewId(Guid id);
    
    IWindowViewConfigBuilder ViewId(string id);

    IWindowViewConfigBuilder ConfigResolver(IViewConfigResolver configResolver);

    IWindowViewConfigBuilder Width(double width);

    IWindowViewConfigBuilder Height(double height);

    IWindowViewConfigBuilder MinHeight(double minHeight);

    IWindowViewConfigBuilder MaxHeight(double maxHeight);

    IWindowViewConfigBuilder MinWidth(double minWidth);

    IWindowViewConfigBuilder MaxWidth(double maxWidth);

    IWindowViewConfigBuilder Topmost(bool topmost);

    IWindowViewConfigBuilder ResizeMode(ResizeMode resizeMode);

    IWindowViewConfigBuilder SizeToContent(SizeToContent sizeToContent);

    IWindowViewConfigBuilder WindowState(WindowState windowState);

    IWindowViewConfigBuilder WindowStyle(WindowStyle windowStyle);
    
    /// <summary>
    /// Icon and IconUrl fill the config's two icon properties, an ImageSource or a URL string.
    /// </summary>
    IWindowViewConfigBuilder Icon(ImageSource icon);

    IWindowViewConfigBuilder IconUrl(string iconUrl);
    
    /// <summary>
    /// Takes no argument, so through this builder the DialogShow flag can only be switched on.
    /// </summary>
    IWindowViewConfigBuilder DialogShow();

    IWindowViewConfig Build();
}
