// Stand-in for Revit's Autodesk.Revit.Exceptions.InvalidObjectException: an error the host throws.
namespace Autodesk.Revit.Exceptions
{
    public class InvalidObjectException : System.InvalidOperationException
    {
        public InvalidObjectException() { }

        public InvalidObjectException(string message) : base(message) { }
    }
}
