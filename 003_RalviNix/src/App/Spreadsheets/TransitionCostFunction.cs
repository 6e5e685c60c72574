using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models;
using QuikGraph;

namespace App.Spreadsheets
{
    /// <summary>
    /// Path cost where a step into a level change or an end cap is half price, and the step out of
    /// such a node pays the half back.
    /// </summary>
    internal class TransitionCostFunction : IPathCostCalculator<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>
    {
        private readonly double cost;
        private readonly System.Collections.Generic.HashSet<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode> transitionNodes;

        public TransitionCostFunction(double cost)
        {
            this.cost = cost;
            this.transitionNodes = new System.Collections.Generic.HashSet<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>();
        }

        /// <summary>
        /// Stateful: targets of discounted steps are remembered across calls, so one instance's
        /// results depend on the order edges are costed.
        /// </summary>
        public double GetSeparation(RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode source, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode target, QuikGraph.IVertexListGraph<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge> graph)
        {
            double num = this.cost;
            // Source is null-checked but target is not; a null target throws when its node type is
            // read.
            if ((source != null && graph.OutEdges(source).Any<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>((Func<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, bool>)(edge => edge.Target.IsLevelTransition))) || target.NodeType == RalviNix.SchematicTools.Models.TreeNodeType.Cap)
            {
                // Example with cost 2: a discounted step costs 1, and a later step leaving that
                // node costs 3 (or 2 if it is also discounted).
                num -= 0.5 * this.cost;
                this.transitionNodes.Add(target);
            }

            if (this.transitionNodes.Contains(source))
            {
                num += 0.5 * this.cost;
            }

            return num;
        }
    }
}
