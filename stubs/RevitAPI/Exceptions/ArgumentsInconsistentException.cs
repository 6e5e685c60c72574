// Stand-in for Revit's Autodesk.Revit.Exceptions.ArgumentsInconsistentException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}
