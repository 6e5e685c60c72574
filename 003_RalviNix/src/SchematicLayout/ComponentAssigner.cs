/*
 * Tags every node with a weakly connected component id. The ids are computed on a copy of the
 * graph that keeps only the edges whose two ends share a level id. Edges that cross levels
 * therefore split components. The returned graph is the same object and has the same structure.
 */
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;
using QuikGraph.Algorithms.ConnectedComponents;

namespace SchematicLayout
{
    class ComponentAssigner : IGraphActions
    {
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            //create a subgraph without level edges
            var subgraph = new AdjacencyGraph<ISchematicNode, ISchematicEdge>();
            subgraph.AddVertexRange(graph.Vertices);
            foreach (ISchematicEdge e in graph.Edges)
            {
                // Every vertex goes into the subgraph first, so a node left with no same-level
                // edge still gets its own component.
                if (e.Source.Level.Id == e.Target.Level.Id)
                {
                    subgraph.AddEdge(e);
                }
            }

            var wccAlgo = new WeaklyConnectedComponentsAlgorithm<ISchematicNode, ISchematicEdge>(subgraph);
            wccAlgo.Compute();
            // Each vertex is cast to SchematicElementNode to store the id the algorithm gave it.
            foreach(var node in graph.Vertices)
            {
                ((SchematicElementNode)node).ComponentId = wccAlgo.Components[node];
            }

            return graph;
        }
    }
}
