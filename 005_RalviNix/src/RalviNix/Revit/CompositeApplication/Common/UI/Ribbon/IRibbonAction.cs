namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

/// <summary>
/// What a push button does when pressed; IRibbonCommandAction runs a command.
/// </summary>
public interface IRibbonAction
{
}
