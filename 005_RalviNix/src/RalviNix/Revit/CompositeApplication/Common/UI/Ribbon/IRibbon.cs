/*
 * Root of the ribbon model, holding its top-level items as an array.
 */
namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface IRibbon
{
    IRibbonItem[] Items { get; }
}
