using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BranchRouting;
using Numerics;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Builder;
using SchematicLayout;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Builds a schematic from its root element: the model of what is drawn, and the element graph
    /// walked through the system's connectors with the graph actions applied, each after the ones
    /// whose results it reads (levels, indices, node types, directions, subtree sizes, main route
    /// and edges, level transitions, risers, branches).
    /// </summary>
    public static class GraphFactories
    {
        public static Schematic CreateSchematic(Document document, int rootId, SchematicType type)
        {
            var rootElement = document.GetElement(new ElementId(rootId));
            var levels = new FilteredElementCollector(document)
                .OfClass(typeof(Autodesk.Revit.DB.Level))
                .Cast<Autodesk.Revit.DB.Level>()
                .OrderBy(l => l.Elevation)
                .Select(l => (ILevel)new BranchRouting.Level(l))
                .ToList();

            return new Schematic
            {
                Name = CreateRetriever(type).GetSystemNames(rootElement).FirstOrDefault() ?? rootElement.Name,
                RootNode = (SchematicElementNode)rootElement,
                Type = type,
                Levels = levels,
            };
        }

        public static ElementGraph CreateElementGraph(Document document, Schematic schematic)
        {
            var root = (SchematicElementNode)schematic.RootNode;
            var retriever = CreateRetriever(schematic.Type);
            var graph = new ElementGraph();
            graph.BuildGraph(retriever, new NodeBuilderWithConnector(), root, retriever.GetSystemNames(root.Element));
            graph.RunActions(new List<IGraphActions>
            {
                new ElementInsulationFinder(document),
                new ElementLevelCalculator(document, schematic.Levels),
                new NodeIndexer(root),
                new NodeTypeClassifier(document, root),
                new DirectionPropagator(document, root),
                new TeeBranchMarker(),
                new MainRouteMarker(root),
                new MainEdgeMarker(),
                new LevelPropagator(root),
                new RiserMarker(root),
                new BranchIndexer(schematic),
            });

            // Branches deeper than the indentation shown are folded into the edges they hang from.
            if (schematic.Indentation >= 0)
            {
                graph.RunActions(new List<IGraphActions> { new ChainCollapser(root, new IndentationFilter(schematic)) });
            }
            return graph;
        }

        private static IAdjacencyRetriever<SchematicElementNode> CreateRetriever(SchematicType type)
        {
            switch (type)
            {
                case SchematicType.PipeSystem:
                    return new PipeSystemRetriever();
                case SchematicType.FabricationPart:
                    return new SimpleDuctRetriever();
                default:
                    return new DuctSystemRetriever();
            }
        }
    }
}
