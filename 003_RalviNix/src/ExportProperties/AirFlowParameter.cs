/*
 * Computes air flow for each node reachable from one root node of an element graph by adding
 * air-terminal flows upward through the graph, keeping each result in a per-node cache. The first
 * GetFlow call runs the recursive Calculate from the root once and fills flowByNode. Later GetFlow
 * and LookupValue calls only read that cache. Children with several parents have their flow split
 * across those parents using a parent tree that is built only when first needed, and each edge's
 * flow is also recorded on that edge's median nodes.
 */
using System.Collections.Generic;

using App.Spreadsheets;

using Autodesk.Revit.DB;
using BuiltInParameter = Autodesk.Revit.DB.BuiltInParameter;

using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// Class for calculating aggregated <see cref="ISchematicNode"/> air flow.
    /// </summary>
    internal class AirFlowParameter : AbstractParameter
    {
        private readonly ElementGraph graph;

        private readonly ISchematicNode rootNode;

        /// <summary>
        /// Holds per-node results. It is both the memo for Calculate and the store that GetFlow
        /// reads, and it also receives entries for median nodes.
        /// </summary>
        private readonly IDictionary<ISchematicNode, double> flowByNode;
        /// <summary>
        /// Set after the first full calculation from rootNode. After that the cache is never
        /// refilled, so later reads return the values from that first pass.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Built only when Calculate first asks for a parent count, which happens only when some
        /// node has an out edge.
        /// </summary>
        private readonly System.Lazy<ParentTree<ISchematicNode, ISchematicEdge>> parentTree;
        private readonly ValueFormatter unitFormatter;

        /// <inheritdoc/>
        public override bool AllowExport => false;

        /// <inheritdoc/>
        public override string ShortName => Resources.ParamNameAirFlow;

        /// <inheritdoc/>
        public override string FullName => Resources.ParamNameAirFlow;

        public AirFlowParameter(Document document, ElementGraph graph, ISchematicNode node)
            : base(document)
        {
            this.rootNode = node;
            this.graph = graph;
            this.flowByNode = new Dictionary<ISchematicNode, double>();

            parentTree = new System.Lazy<ParentTree<ISchematicNode, ISchematicEdge>>(() => new ParentTree<ISchematicNode, ISchematicEdge>(graph, node));
            unitFormatter = new ValueFormatter(SpecTypeId.AirFlow, document);
        }

        /// <summary>
        /// Works as a post-order recursion. A node's flow is its own flow (nonzero only for air
        /// terminals) plus what each out edge carries. Each child is computed and cached first. The
        /// cache keeps the child's full flow, and the split happens per edge, so a shared child
        /// adds only its share through each parent.
        /// </summary>
        private double Calculate(ISchematicNode node)
        {
            // This memo check means a child reached through several parents is computed once, not
            // once per parent.
            if (flowByNode.ContainsKey(node))
            {
                return flowByNode[node];
            }

            Element element = DocumentRepository.GetElement(node.Id);

            double value = node.NodeType == TreeNodeType.AirTerminal
                ? GetAirFlowFromParameter(element)
                : 0.0;

            foreach (ISchematicEdge edge in graph.OutEdges(node))
            {
                double childValue = Calculate(edge.Target);
                int edgesCount = parentTree.Value.GetParentCount(edge.Target);
                // A child counted by more than one parent is split evenly. For example, a 300 flow
                // with a parent count of 3 adds 100 through each edge.
                if (edgesCount > 1)
                {
                    childValue /= edgesCount;
                }

                // Nodes along the edge are given the flow that edge carries after the split. If a
                // later edge writes the same node, that write replaces the earlier one.
                foreach (ISchematicNode medianNode in edge.MedianNodes)
                {
                    flowByNode[medianNode] = childValue;
                }

                value += childValue;
            }

            flowByNode[node] = value;

            return flowByNode[node];
        }

        private double GetAirFlowFromParameter(Element element)
        {
            if (element == null)
            {
                return 0.0;
            }

            // The built-in duct flow parameter wins when it is present and nonzero, and negative
            // values count as nonzero here. A missing parameter reads as 0.0 and falls through to
            // the search below.
            double value = element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM)?.AsDouble() ?? 0.0;
            if (value != 0.0)
            {
                return value;
            }

            // As a fallback, the first air-flow-typed parameter with a positive value is used, in
            // the element's parameter order. Zero and negative values are skipped, and if nothing
            // matches the result is 0.0.
            IEnumerable<Parameter> parameters = GetAirFlowParameters(element);
            foreach (Parameter parameter in parameters)
            {
                double possibleValue = parameter.AsDouble();
                if (possibleValue > 0)
                {
                    return possibleValue;
                }
            }

            return 0.0;
        }

        private IEnumerable<Parameter> GetAirFlowParameters(Element element)
        {
            foreach (Parameter parameter in element.Parameters)
            {
                if (parameter.Definition.GetDataType().Equals(SpecTypeId.AirFlow))
                {
                    yield return parameter;
                }
            }
        }

        /// <inheritdoc/>
        public override IParameterValue LookupValue(ISchematicNode node)
        {
            double value = GetFlow(node);
            return new ReadOnlyParameterValue(this, unitFormatter.FormatValue(value, 2));
        }

        /// <summary>
        /// Calculates air flow value.
        /// </summary>
        /// <param name="node">Node for calculation.</param>
        /// <returns>The air flow value for the node.</returns>
        public double GetFlow(ISchematicNode node)
        {
            if (!isInitialized)
            {
                Calculate(rootNode);
                isInitialized = true;
            }

            // A node that was never reached from rootNode reads as 0.0 instead of throwing a
            // lookup error.
            if (!flowByNode.ContainsKey(node))
            {
                return 0.0;
            }

            return flowByNode[node];
        }
    }
}
