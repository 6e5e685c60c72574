// Stand-in for Revit's Autodesk.Revit.DB.FailureProcessingResult: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithRollBack = 1,
        ProceedWithCommit = 2,
        WaitForUserInput = 3
    }
}
