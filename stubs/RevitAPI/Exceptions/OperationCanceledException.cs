// Stand-in for Revit's Autodesk.Revit.Exceptions.OperationCanceledException: the user cancelled a pick.
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : System.OperationCanceledException
    {
        public OperationCanceledException(string message) : base(message) { }
    }
}
