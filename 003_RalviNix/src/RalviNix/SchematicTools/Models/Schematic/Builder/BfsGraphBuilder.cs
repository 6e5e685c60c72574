/*
 * Builds a schematic graph by breadth-first search from a root element, once for each starting
 * system name. Each queue entry pairs a node with the system it was reached under, so one element
 * can be visited separately for each system. The adjacency retriever lists a node's connectors,
 * and the node builder turns each connector's owner into a node. An edge continues the walk only
 * when the connector's own system matches the walk's system; otherwise the neighbour is recorded
 * as a system exit leaf and is not explored further.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Autodesk.Revit.DB;
using ExportProperties;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Builder
{
    public class BfsGraphBuilder<T> : ISearchAlgorithm<T> where T : IEquatable<T>, ISchematicNode
    {
        /// <summary>
        /// Algorithm used to fetch adjacent items of a vertex on the graph
        /// </summary>
        private readonly IAdjacencyRetriever<T> _adjacencyRetriever;

        /// <summary>
        /// Element builder creates nodes from model's elements
        /// </summary>
        private readonly ISchematicNodeBuilder<T> _schematicNodeBuilder;

        /// <summary>
        /// BFS graph builder constructor
        /// </summary>
        /// <param name="retriever">Algorithm used to retrieve adjacencies of graph vertices</param>
        /// <param name="nodeBuilder">Graph element builder</param>
        public BfsGraphBuilder(IAdjacencyRetriever<T> retriever, ISchematicNodeBuilder<T> nodeBuilder)
        {
            _adjacencyRetriever = retriever;
            _schematicNodeBuilder = nodeBuilder;
        }

        /// <summary>
        /// Executes BFS graph builder algorithm on given vertex
        /// </summary>
        /// <param name="root">Root node of the graph which algorithm starts from</param>
        /// <param name="rootSystems">An array to define systems that root should have</param>
        /// <returns>Breadth First Searched graph from the element specified</returns>
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(T root, IEnumerable<string> rootSystems)
        {
            if (_adjacencyRetriever == null)
            {
                throw new NullReferenceException(nameof(_adjacencyRetriever));
            }

            if (_schematicNodeBuilder == null)
            {
                throw new NullReferenceException(nameof(_schematicNodeBuilder));
            }

            // At least one root system is needed, since each one seeds the queue.
            if (rootSystems == null || !rootSystems.Any())
            {
                throw new ArgumentException();
            }

            var graph = new AdjacencyGraph<ISchematicNode, ISchematicEdge> { };
            var visitedVertices = new HashSet<NodeSystemPair<T>>();
            Queue<NodeSystemPair<T>> treeVertices = new Queue<NodeSystemPair<T>>();

            foreach (var rootSystem in rootSystems)
            {
                treeVertices.Enqueue(new NodeSystemPair<T>(root, rootSystem));
            }
            

            while (treeVertices.Count > 0)
            {
                var current = treeVertices.Dequeue();
                var systemName = current.System;

                // A pair can be queued twice before it is dequeued, so the visited check is
                // repeated here.
                if (visitedVertices.Contains(current))
                {
                    continue;
                }

                visitedVertices.Add(new NodeSystemPair<T>(current.Node, systemName));

                // The system name is passed as the retriever's first argument, which the duct and
                // pipe retrievers read as args[0].
                var neighbors = _adjacencyRetriever.GetAdjacencyList(current.Node, systemName);
                foreach (var connector in neighbors)
                {
                    var neighborElement = connector.Owner;
                    var neighborNodeType = _schematicNodeBuilder.Build(neighborElement, connector);
                    var fakeNeighbor = new NodeSystemPair<T>(neighborNodeType, systemName);

                    // A neighbour already processed under this system, such as the node the walk
                    // came from, gets no edge back, which keeps edges directed away from the root.
                    if (visitedVertices.Contains(fakeNeighbor))
                    {
                        continue;
                    }

                    // The current node enters the graph only here, so a root whose neighbours are
                    // all filtered out yields an empty graph.
                    var schematicNode = GraphExtensions.GetOrAddVertex(graph, current.Node);
                    // Skips a second edge to the same target under the same system, as when two
                    // connectors join the same pair of elements.
                    if (graph.OutEdges(schematicNode).Any(e => e.Tag == systemName && e.Target.Equals(neighborNodeType)))
                    {
                        continue;
                    }

                    var offSideNode = GraphExtensions.GetOrAddVertex(graph, neighborNodeType);
                    
                    string currentNodeSystem;
                    // The connector's system is read first as a duct system and then as a pipe
                    // system; if both reads throw, the walk's own system name is assumed so that
                    // the edge is kept.
                    try
                    {
                        currentNodeSystem = connector.DuctSystemType.ToString();
                    }
                    catch
                    {
                        try
                        {
                            currentNodeSystem = connector.PipeSystemType.ToString();
                        }
                        catch
                        {
                            currentNodeSystem = systemName;
                        }
                    }
                    
                    if (currentNodeSystem == systemName)
                    {
                        var schematicEdge = new SchematicEdge(schematicNode, offSideNode, systemName){ Connector = connector};
                        graph.AddEdge(schematicEdge);
                        treeVertices.Enqueue(fakeNeighbor);
                    }
                    else
                    {
                        // A different system marks a boundary: an exit node created from the
                        // neighbour by the adapter ends this path and is not queued, while the
                        // neighbour vertex itself stays in the graph.
                        var terminateNode = ElementNodeAdapter.Create(offSideNode as SchematicElementNode);
                        terminateNode.NodeType = TreeNodeType.SystemExit;
                        graph.AddVertex(terminateNode);
                        var schematicEdge = new SchematicEdge(schematicNode, terminateNode, systemName) { Connector = connector};
                        graph.AddEdge(schematicEdge);
                    }
                }
            }

            return graph;
        }

        /// <summary>
        /// Node paired with the system it was reached through
        /// </summary>
        private record NodeSystemPair<TNode>(TNode Node, string System)
        {
            public virtual bool Equals(NodeSystemPair<TNode> other)
            {
                if (other is null) return false;
                if (ReferenceEquals(this, other)) return true;
                return this.Node.Equals(other.Node) && this.System == other.System;
            }

            public override int GetHashCode()
            {
                // Multiplication binds tighter than XOR, so this is the node hash XOR 399 times
                // the system hash; equal pairs compare the node by Equals and the system by string
                // equality.
                return Node.GetHashCode() ^ System.GetHashCode() * 399;
            }
        }
    }
}
