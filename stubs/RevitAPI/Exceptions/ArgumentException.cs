// Stand-in for Revit's Autodesk.Revit.Exceptions.ArgumentException: an error the host throws.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException() { }

        public ArgumentException(string message) : base(message) { }
    }
}
