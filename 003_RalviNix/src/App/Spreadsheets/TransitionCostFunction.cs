/*
 * Scores a step between two nodes at a base cost, halved when the step leads into a level
 * transition or cap and raised by half on the step out of that node. Marked targets persist across
 * calls, so results depend on call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models;
using QuikGraph;

namespace App.Spreadsheets
{
    internal class TransitionCostFunction : IPathCostCalculator<ISchematicNode, ISchematicEdge>
    {
        private readonly double cost;
        private readonly HashSet<ISchematicNode> transitionNodes;

        public TransitionCostFunction(double cost)
        {
            this.cost = cost;
            this.transitionNodes = new HashSet<ISchematicNode>();
        }

        public double GetSeparation(ISchematicNode source, ISchematicNode target, IVertexListGraph<ISchematicNode, ISchematicEdge> graph)
        {
            double separation = this.cost;
            // With cost 2 this step scores 1 and the next step out of the target scores 3 (or 2 if
            // also halved); a null source skips the out-edge check.
            if ((source != null && graph.OutEdges(source).Any(edge => edge.Target.IsLevelTransition)) || target.NodeType == TreeNodeType.Cap)
            {
                separation -= 0.5 * this.cost;
                this.transitionNodes.Add(target);
            }

            if (this.transitionNodes.Contains(source))
            {
                separation += 0.5 * this.cost;
            }

            return separation;
        }
    }
}
