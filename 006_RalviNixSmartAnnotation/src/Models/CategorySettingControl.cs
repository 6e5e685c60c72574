/*
 * Holds a category's settings UI. The control is built on first use through a Lazy and shown by
 * placing it into a Decorator host. Container and Control must be assigned before Activate or
 * InitializeControl is called.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Models;

internal class CategorySettingControl
{
    public string CategoryName { get; }

    public bool Link { get; set; }

    public Decorator Container { get; set; }

    public Lazy<UIElement> Control { get; set; }

    public CategorySettingControl(string categoryName, bool link)
    {
        CategoryName = categoryName;
        Link = link;
    }

    public UIElement InitializeControl()
    {
        return Control.Value;
    }

    public UIElement GetInitializedControl()
    {
        // Returns null while the lazy control has not been built, so callers can look at it
        // without forcing its creation.
        return Control.IsValueCreated ? Control.Value : null;
    }

    public void Activate()
    {
        var control = this.InitializeControl();
        Container.Child = null;
        Container.Child = control;
    }
}
