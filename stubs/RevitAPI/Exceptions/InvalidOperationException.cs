// Stand-in for Revit's Autodesk.Revit.Exceptions.InvalidOperationException: an error the host throws.
namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException() { }

        public InvalidOperationException(string message) : base(message) { }
    }
}
