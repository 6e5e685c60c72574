/*
 * Startup choice for end-to-end runs; NewProject is value 0, so it is the default.
 */
namespace RalviNix.Revit.CompositeApplication;

public enum E2EStartupAction
{
    NewProject = 0, // [default]
    OpenProject
}
