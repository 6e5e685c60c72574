namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

/// <summary>
/// Implemented by ITab and IPanel, the items a ribbon holds at its top level.
/// </summary>
public interface IRibbonItem
{
}
