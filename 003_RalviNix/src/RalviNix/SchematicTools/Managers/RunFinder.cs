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
    /// <summary>
    /// Enumerates every root-to-leaf path of the graph and turns each into a run with per-element
    /// figures.
    /// </summary>
    public class RunFinder
    {
        private readonly RalviNix.SchematicTools.Models.Schematic.Graph.ElementGraph graph;
        private readonly RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode root;
        private readonly SecondaryValueLookup secondaryValueLookup;
        private readonly FreeSizeParameter freeSizeParameter;
        private readonly AirFlowParameter airFlowParameter;
        private readonly VelocityParameter velocityCalculator;
        private readonly NodeAreaCalculator nodeAreaCalculator;
        private readonly LengthCalculator lengthCalculator;
        private readonly NodeDiameterCalculator nodeDiameterCalculator;
        private readonly System.Linq.ILookup<Autodesk.Revit.DB.BuiltInCategory, System.Linq.ILookup<string, RalviNix.SchematicTools.Models.FamilyModel>> familiesByCategory;
        private readonly RalviNix.SchematicTools.Models.Schematic.Repository.IElementRepository elementRepository;

        public RunFinder(Autodesk.Revit.DB.Document document, RalviNix.SchematicTools.Models.Schematic.Graph.ElementGraph graph, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode root)
        {
            this.graph = graph;
            this.root = root;
            this.elementRepository = new ElementRepository(document);
            this.secondaryValueLookup = new SecondaryValueLookup(document);
            this.airFlowParameter = new AirFlowParameter(document, graph, root);
            this.velocityCalculator = new VelocityParameter(document, airFlowParameter);
            this.nodeAreaCalculator = new NodeAreaCalculator(elementRepository);
            this.lengthCalculator = new LengthCalculator(document);
            this.freeSizeParameter = new FreeSizeParameter(document);
            this.nodeDiameterCalculator = new NodeDiameterCalculator(elementRepository);
            // Categories and families are read once here into a lookup; the exporter is disposed
            // right after, so only the built models are kept.
            using (SchematicExporter exporter = new SchematicExporter(document))
            {
                var categories = exporter.BuildCategories();
                // Each category maps to a lookup of its families by title; a title that repeats
                // keeps every family, and BuildRun uses the first.
                this.familiesByCategory = categories.ToLookup<RalviNix.SchematicTools.Models.CategoryModel, Autodesk.Revit.DB.BuiltInCategory, System.Linq.ILookup<string, RalviNix.SchematicTools.Models.FamilyModel>>((Func<RalviNix.SchematicTools.Models.CategoryModel, Autodesk.Revit.DB.BuiltInCategory>)(category => category.Category), (Func<RalviNix.SchematicTools.Models.CategoryModel, System.Linq.ILookup<string, RalviNix.SchematicTools.Models.FamilyModel>>)(category => category.Families.ToLookup<RalviNix.SchematicTools.Models.FamilyModel, string>((Func<RalviNix.SchematicTools.Models.FamilyModel, string>)(family => family.Title))));
            }
        }

        public IEnumerable<RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemRun> Find()
        {
            var runs = new List<RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemRun>();
            // Each edge out of the root starts its own set of paths; a root with no out edges
            // yields no runs.
            foreach (var edge in this.graph.OutEdges(this.root))
            {
                this.CollectRuns(edge, (System.Collections.Generic.ICollection<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>)(new List<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>()), (System.Collections.Generic.ICollection<RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemRun>)runs);
            }

            return runs;
        }

        /// <summary>
        /// Depth-first walk; every node without out edges closes one run. There is no visited set,
        /// so a cycle in the graph recurses without end.
        /// </summary>
        private void CollectRuns(RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge edge, System.Collections.Generic.ICollection<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge> path, System.Collections.Generic.ICollection<RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemRun> runs)
        {
            // The path is mutated here, so each child receives a copy below; otherwise sibling
            // branches would share and corrupt one list.
            path.Add(edge);
            var outEdges = this.graph.OutEdges(edge.Target).ToList();
            if (!outEdges.Any<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>())
            {
                runs.Add(this.BuildRun(path));
            }

            foreach (var outEdge in outEdges)
            {
                this.CollectRuns(edge: outEdge, path: (System.Collections.Generic.ICollection<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>)(new List<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>((System.Collections.Generic.IEnumerable<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>)path)), runs: runs);
            }
        }

        private RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemRun BuildRun(System.Collections.Generic.ICollection<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge> edges)
        {
            // Union removes nodes equal by reference or by their own equality, but the same
            // element may still appear as several node objects; the grouping by Id below handles
            // that.
            var nodes = edges.Select<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>((Func<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>)(edge => edge.Target)).Union<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>(edges.Select<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>((Func<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>)(edge => edge.Source))).Union<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>(edges.SelectMany<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>((Func<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, System.Collections.Generic.IEnumerable<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>>)(edge => edge.MedianNodes))).ToList<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>();
            // For each Id an ElementNodeAdapter is preferred, since OrderBy puts false (is an
            // adapter) first; sections are then ordered by NodeIndex, not by walk order.
            var sections = nodes.GroupBy(node => node.Id).Select((IGrouping<int, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode> group) => group.OrderBy(node => !(node is ElementNodeAdapter)).First()).OrderBy(node => node.NodeIndex).ToList();
            var run = new RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemRun
            {
                Edges = edges,
                Nodes = nodes,
                Sections = new List<RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemSection>()
            };
            foreach (var section in sections)
            {
                // Category id is cast straight to BuiltInCategory, so a non-built-in category
                // yields a key with no families and zero K value and loss.
                var category = (BuiltInCategory) section.Category.Id.IntegerValue;
                // Only the first family lookup for the category is searched; a missing category or
                // title leaves family null and the figures fall back to 0.
                var family = this.familiesByCategory[category].FirstOrDefault<System.Linq.ILookup<string, RalviNix.SchematicTools.Models.FamilyModel>>()?[section.FamilyName].FirstOrDefault<RalviNix.SchematicTools.Models.FamilyModel>();
                var sectionModel = new RalviNix.SchematicTools.Models.Schematic.Graph.MepSystemSection(section)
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
