/*
 * Resolves element ids against the one document given at construction; an integer id is wrapped in
 * an ElementId before the lookup.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models.Schematic.Repository
{
    /// <summary>
    /// Looks elements up in the document.
    /// </summary>
    public class ElementRepository : IElementRepository
    {
        private readonly Document _document;

        public ElementRepository(Document document)
        {
            _document = document;
        }

        public Element GetElement(int id) => _document.GetElement(new ElementId(id));

        public Element GetElement(ElementId id) => _document.GetElement(id);
    }
}
