/*
 * Splits a schematic graph into runs, one per path from the root to a node with no outgoing edges,
 * and fills each run's sections with size, flow, loss and dimension values. The constructor builds
 * the calculators and a category-to-family lookup once; Find walks the graph depth first through
 * CollectRuns, which hands each finished path to BuildRun.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models.Schematic.Repository;
using RalviNix.SchematicTools.Models;
using BranchRouting;
using ExportProperties;
using Numerics;

namespace RalviNix.SchematicTools.Managers
{
    public class RunFinder
    {
        private readonly ElementGraph graph;
        private readonly ISchematicNode root;
        private readonly SecondaryValueLookup secondaryValueLookup;
        private readonly FreeSizeParameter freeSizeParameter;
        private readonly AirFlowParameter airFlowParameter;
        private readonly VelocityParameter velocityCalculator;
        private readonly NodeAreaCalculator nodeAreaCalculator;
        private readonly LengthCalculator lengthCalculator;
        private readonly NodeDiameterCalculator nodeDiameterCalculator;
        private readonly ILookup<BuiltInCategory, ILookup<string, FamilyModel>> familiesByCategory;
        private readonly IElementRepository elementRepository;

        public RunFinder(Document document, ElementGraph graph, ISchematicNode root)
        {
            this.graph = graph;
            this.root = root;
            this.elementRepository = new ElementRepository(document);
            this.secondaryValueLookup = new SecondaryValueLookup(document);
            this.airFlowParameter = new AirFlowParameter(document, graph, root);
            // Takes the airflow parameter, so it must be created after it.
            this.velocityCalculator = new VelocityParameter(document, airFlowParameter);
            this.nodeAreaCalculator = new NodeAreaCalculator(elementRepository);
            this.lengthCalculator = new LengthCalculator(document);
            this.freeSizeParameter = new FreeSizeParameter(document);
            this.nodeDiameterCalculator = new NodeDiameterCalculator(elementRepository);
            using (SchematicExporter exporter = new SchematicExporter(document))
            {
                var categories = exporter.BuildCategories();
                // Maps a category to one title lookup per exported category entry; a category
                // absent from the export yields an empty sequence instead of an error.
                this.familiesByCategory = categories.ToLookup(category => category.Category, category => category.Families.ToLookup(family => family.Title));
            }
        }

        public IEnumerable<MepSystemRun> Find()
        {
            var runs = new List<MepSystemRun>();
            foreach (var edge in this.graph.OutEdges(this.root))
            {
                // Each root edge starts a fresh path; a root with no outgoing edges gives an empty
                // result.
                this.CollectRuns(edge, new List<ISchematicEdge>(), runs);
            }

            return runs;
        }

        /// <summary>
        /// The path includes the current edge, a leaf emits it as a run, and each child gets its
        /// own copy so siblings never share edges. For root→A→{B,C} this gives [root→A, A→B] and
        /// [root→A, A→C]; recursion ends only if no cycle is reachable.
        /// </summary>
        private void CollectRuns(ISchematicEdge edge, ICollection<ISchematicEdge> path, ICollection<MepSystemRun> runs)
        {
            path.Add(edge);
            var outEdges = this.graph.OutEdges(edge.Target).ToList();
            if (!outEdges.Any())
            {
                runs.Add(this.BuildRun(path));
            }

            foreach (var outEdge in outEdges)
            {
                this.CollectRuns(edge: outEdge, path: new List<ISchematicEdge>(path), runs: runs);
            }
        }

        private MepSystemRun BuildRun(ICollection<ISchematicEdge> edges)
        {
            // Union drops nodes repeated between adjacent edges, such as A in root→A and A→B;
            // Nodes keeps this unsorted list.
            var nodes = edges.Select(edge => edge.Target).Union(edges.Select(edge => edge.Source)).Union(edges.SelectMany(edge => edge.MedianNodes)).ToList();
            // One section per node Id, preferring an ElementNodeAdapter because false sorts before
            // true, then ordered by NodeIndex.
            var sections = nodes.GroupBy(node => node.Id).Select(group => group.OrderBy(node => !(node is ElementNodeAdapter)).First()).OrderBy(node => node.NodeIndex).ToList();
            var run = new MepSystemRun
            {
                Edges = edges,
                Nodes = nodes,
                Sections = new List<MepSystemSection>()
            };
            foreach (var section in sections)
            {
                var category = (BuiltInCategory) section.Category.Id.IntegerValue;
                // Only the first title lookup for the category is used; an unknown category or
                // family name leaves family null, so KValue and EquipmentLoss become 0.
                var family = this.familiesByCategory[category].FirstOrDefault()?[section.FamilyName].FirstOrDefault();
                // Size falls back from the free-size value to the secondary lookup and stays null
                // if neither has one; other null results become 0.0, while Airflow is kept as
                // returned.
                var sectionModel = new MepSystemSection(section)
                {
                    Size = this.freeSizeParameter.LookupValue(section)?.Value ?? this.secondaryValueLookup.LookupValue(section)?.Value,
                    KValue = family?.KValue ?? 0.0,
                    EquipmentLoss = family?.PressureLossValue ?? 0.0,
                    Airflow = this.airFlowParameter.GetFlow(section),
                    Area = this.nodeAreaCalculator.GetNodeArea(section) ?? 0.0,
                    Velocity = this.velocityCalculator.GetVelocity(section) ?? 0.0,
                    Length = this.lengthCalculator.GetLength(section) ?? 0.0,
                    HydraulicDiameter = this.nodeDiameterCalculator.GetNodeSize(section) ?? 0.0,
                    Title = section.Title,
                    Category = section.Category.Name
                };
                run.Sections.Add(sectionModel);
            }

            return run;
        }
    }
}
