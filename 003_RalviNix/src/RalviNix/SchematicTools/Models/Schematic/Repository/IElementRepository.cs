using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models.Schematic.Repository
{
    /// <summary>
    /// Provides access to Revit Elements
    /// </summary>
    public interface IElementRepository
    {
        /// <summary>
        /// Retrieve the element with the given <see cref="id" />
        /// </summary>
        /// <param name="id">Identity</param>
        Element GetElement(int id);

        /// <summary>
        /// Retrieve the element with the given <see cref="id" />
        /// </summary>
        /// <param name="id">Identity</param>
        Element GetElement(ElementId id);
    }
}
