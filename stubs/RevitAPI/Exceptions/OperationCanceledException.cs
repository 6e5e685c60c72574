// Stand-in for Revit's Autodesk.Revit.Exceptions.OperationCanceledException: an error the host throws.
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException() { }

        public OperationCanceledException(string message) : base(message) { }
    }
}
