namespace RalviNix.Revit.CompositeApplication.Common;

/// <summary>
/// Represents a revit command, which is an entry point to our custom app plugin.
/// </summary>
public interface IRevitCommand
{
    /// <summary>
    /// This takes no parameters, unlike Revit's IExternalCommand.Execute, which receives the
    /// command data and the elements.
    /// </summary>
    void Execute();
}
