using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Managers
{
    /// <summary>
    /// Graph render
    /// </summary>
    public interface ISchematicRender
    {
        /// <summary>
        /// Start graph rendering process
        /// </summary>
        /// <param name="rootLocation">Root node location</param>
        /// <param name="drawOptions">Draw options</param>
        void Start(Point rootLocation, SchematicDrawOptions drawOptions);

        /// <summary>
        /// End the rendering process
        /// </summary>
        void End();

        /// <summary>
        /// Render the node at location specified by location parameter
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="location">Node location</param>
        /// <param name="rotateSymbol">If true, then rotate symbol about node location</param>
        void RenderNode(ISchematicNode node, Point location, bool rotateSymbol);

        /// <summary>
        /// Render the edge between source and target location with specified path
        /// </summary>
        /// <param name="edge">Edge</param>
        /// <param name="source">Source location</param>
        /// <param name="target">Target location</param>
        /// <param name="path">Path</param>
        void RenderEdge(ISchematicEdge edge, Point source, Point target, Path path);

        /// <summary>
        /// Render the level line
        /// </summary>
        /// <param name="levelName">Level name</param>
        /// <param name="width">Width of the level line</param>
        /// <param name="location">Level line location</param>
        void RenderLevelLine(string levelName, double width, Point location);

        /// <summary>
        /// Highlight edges of the driven branch
        /// </summary>
        /// <param name="edges">Edges</param>
        void HighLightEdges(IEnumerable<ISchematicEdge> edges);
    }
}
