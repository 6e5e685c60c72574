/*
 * Shared contract for ribbon objects that expose a title string.
 */
namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface ITitledObject
{
    string Title { get; }
}
