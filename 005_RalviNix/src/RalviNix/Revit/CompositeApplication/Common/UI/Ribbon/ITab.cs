/*
 * Titled ribbon item holding its panels as an array.
 */
namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface ITab : IRibbonItem, ITitledObject
{
    IPanel[] Panels { get; }
}
