/*
 * Drawing contract for schematic output: edges are drawn between two points and nodes at one
 * point, each with draw options and the parameter values to show, and a parameter can be drawn on
 * its own.
 */
using System.Collections.Generic;
using System.Windows;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;

namespace Numerics
{
    internal interface ISchematicDrawer
    {
        void DrawEdge(ISchematicEdge edge, Point source, Point target, SchematicDrawOptions drawOptions, IEnumerable<IParameterValue> values);
        void DrawNode(ISchematicNode node, Point location, SchematicDrawOptions drawOptions, IEnumerable<IParameterValue> values);
        void DrawParameter(IElementParameter parameter);
    }
}
