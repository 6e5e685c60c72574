// Stand-in for Revit's Autodesk.Revit.Exceptions.ApplicationException: base of the host's errors.
namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException() { }

        public ApplicationException(string message) : base(message) { }
    }
}
