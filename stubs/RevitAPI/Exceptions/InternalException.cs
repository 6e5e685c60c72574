// Stand-in for Revit's Autodesk.Revit.Exceptions.InternalException: an internal error of the host.
namespace Autodesk.Revit.Exceptions
{
    public class InternalException : ApplicationException
    {
        public InternalException() { }

        public InternalException(string message) : base(message) { }
    }
}
