/*
 * Contract for objects that expose the Revit document they work against.
 */
namespace Numerics
{
    using Autodesk.Revit.DB;

    internal interface IDocumentHolder
    {
        /// <summary>Gets the document.</summary>
        Document Document { get; }
    }
}
