/*
 * Sets PartType and NodeType on every vertex except system exits, using a parent tree built from
 * the start node. Category decides first, then parent count, out-degree, part type, connector
 * geometry and connector sizes. The reducer test classifies neighbouring nodes through the same
 * rules, so the two methods call each other.
 */
using App.Spreadsheets;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Helpers;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models.Schematic.Repository;
using RalviNix.SchematicTools.Properties;
using BranchRouting;
using QuikGraph;
using System;
using System.Linq;

namespace SchematicLayout
{
    internal class NodeTypeClassifier : IGraphActions
    {
        private readonly ISchematicNode _startNode;
        private ParentTree<ISchematicNode, ISchematicEdge> _parentTree;
        private AdjacencyGraph<ISchematicNode, ISchematicEdge> _graph;
        private readonly IElementRepository _elementRepo;

        public NodeTypeClassifier(Document doc, ISchematicNode startNode)
        {
            _startNode = startNode;
            _elementRepo = new ElementRepository(doc);
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            // The parent tree and graph are kept in fields because IdentifyNodeType and its
            // helpers read them, so they must be set before the loop.
            _parentTree = new ParentTree<ISchematicNode, ISchematicEdge>(graph, _startNode);

            _graph = graph;
            foreach (SchematicElementNode node in graph.Vertices)
            {
                // A node already marked SystemExit keeps that type and gets no PartType.
                if (node.NodeType == TreeNodeType.SystemExit)
                {
                    continue;
                }

                // PartType is assigned before IdentifyNodeType because the fitting and reducer
                // rules read it.
                node.PartType = ElementsHelper.GetPartType(node.Element);
                node.NodeType = IdentifyNodeType(node);
            }

            return graph;
        }

        private TreeNodeType IdentifyNodeType(ISchematicNode node)
        {
            // Terminals, accessories, equipment and fixtures are returned by category alone,
            // before the parent-count test.
            switch ((BuiltInCategory)node.Category.Id.IntegerValue)
            {
                case BuiltInCategory.OST_DuctTerminal:
                    return TreeNodeType.AirTerminal;
                case BuiltInCategory.OST_PipeAccessory:
                    return TreeNodeType.PipeAccessory;
                case BuiltInCategory.OST_DuctAccessory:
                    return TreeNodeType.DuctAccessory;
                case BuiltInCategory.OST_MechanicalEquipment:
                    return TreeNodeType.MechanicalEquipment;
                case BuiltInCategory.OST_PlumbingFixtures:
                    return TreeNodeType.PlumbingFixture;
                default: break;
            }

            // More than one parent in the parent tree is checked before the curve and fitting
            // rules, so such a node is a loop branch whatever its category.
            if (_parentTree.GetParentCount(node) > 1)
            {
                return TreeNodeType.LoopBranch;
            }
            else if ((BuiltInCategory)node.Category.Id.IntegerValue == BuiltInCategory.OST_DuctCurves ||
                     (BuiltInCategory)node.Category.Id.IntegerValue == BuiltInCategory.OST_PipeCurves)
            {
                // A rigid curve with two or more out-edges is a tee only when it is entered away
                // from both of its ends.
                if (_graph.OutDegree(node) > 1)
                {
                    return IsTJoin(node) ? TreeNodeType.TeeBranch : TreeNodeType.Branch;
                }
                else
                {
                    return TreeNodeType.Route;
                }
            }
            else if ((BuiltInCategory)node.Category.Id.IntegerValue == BuiltInCategory.OST_FlexDuctCurves ||
                     (BuiltInCategory)node.Category.Id.IntegerValue == BuiltInCategory.OST_FlexPipeCurves)
            {
                // Flex curves skip the tee geometry test, so they are only Branch or Route.
                return _graph.OutDegree(node) > 1 ? TreeNodeType.Branch : TreeNodeType.Route;
            }
            else if ((BuiltInCategory)node.Category.Id.IntegerValue == BuiltInCategory.OST_DuctFitting ||
                     (BuiltInCategory)node.Category.Id.IntegerValue == BuiltInCategory.OST_PipeFitting)
            {
                // The tee test runs before the out-degree test, so a fitting of this part type
                // that passes IsTConnector is a TeeBranch rather than a plain Branch.
                if (node.PartType == (PartType)6 && IsTConnector(node))
                {
                    return TreeNodeType.TeeBranch;
                }
                else if (_graph.OutDegree(node) > 1)
                {
                    return TreeNodeType.Branch;
                }
                else
                if (node.PartType == (PartType)9 || node.PartType == (PartType)53)
                {
                    return TreeNodeType.Cap;
                }
                else if (IsReducerFitting(node))
                {
                    return TreeNodeType.ReducerFitting;
                }
                else
                {
                    return TreeNodeType.Route;
                }
            }
            else if ((BuiltInCategory)node.Category.Id.IntegerValue == (BuiltInCategory.OST_FabricationDuctwork) ||
                     (BuiltInCategory)node.Category.Id.IntegerValue == (BuiltInCategory.OST_FabricationPipework))
            {
                return GetFabricationPartType(node);
            }
            else
            {
                // Any other category is typed by out-degree alone.
                if (_graph.OutDegree(node) > 1)
                {
                    return TreeNodeType.UnknownBranch;
                }
                else
                {
                    return TreeNodeType.Other;
                }
            }
        }

        private bool IsReducerFitting(ISchematicNode node)
        {
            var element = _elementRepo.GetElement(node.Id);
            var partType = node.PartType;

            // These part types are never reducers, whatever their connector sizes.
            if (partType == (PartType)11 || partType == (PartType)10)
            {
                return false;
            }
            else if (partType == (PartType)6)
            {
                return false;
            }

            if (element is FabricationPart fabricationPart && fabricationPart.IsATap())
            {
                return false;
            }

            // At least one downstream neighbour must classify as Route. This calls
            // IdentifyNodeType on each target, which may itself run this reducer test.
            if (!_graph.OutEdges(node).Select(e => e.Target).Any(n => IdentifyNodeType(n) == TreeNodeType.Route))
            {
                return false;
            }

            // The fitting is a reducer when its connected connectors have more than one distinct
            // diameter. For example, sizes 0.5 and 0.33 give two values and true, while two
            // connectors of 0.5 give one value and false.
            var results = ElementsHelper.GetPhysicalConnectors(element)?
                .Where(c => c.IsConnected)
                .Select(c => c.GetConnectorSize())
                .Select(size=>size.Diameter)
                .Distinct();

            // An element with no physical connectors list counts as not a reducer.
            if (results == null)
            {
                return false;
            }

            return results.Count() > 1;
        }

        private TreeNodeType GetFabricationPartType(ISchematicNode node)
        {
            // Only fabrication categories reach here, and an element that is not a FabricationPart
            // throws.
            var fabricationPart = _elementRepo.GetElement(node.Id) as FabricationPart
                ?? throw new Exception(Resources.NotFabricationPartError);

            //Service and Product properties are ReadOnly and are not available in the API
            //and can only be accessed from UI - so we have to use names

            var service = fabricationPart.get_Parameter(BuiltInParameter.FABRICATION_SERVICE_NAME)?.AsValueString()?.Trim().ToLower()
                ?? string.Empty;
            // Both names are trimmed and lower-cased, and a missing parameter becomes empty, so
            // the keyword tests below match only on present values.
            var product = fabricationPart.get_Parameter(BuiltParameters.SERVICE_TYPE)?.AsValueString()?.Trim().ToLower()
                ?? string.Empty;
            var branches = _graph.OutDegree(node);
            // The tests run in order: straight, damper, cap, tee or wye, reducer, and then
            // out-degree decides. A straight whose service name holds a damper keyword is still
            // Route or Branch.
            if (fabricationPart.IsAStraight())
            {
                return branches > 1 ? TreeNodeType.Branch : TreeNodeType.Route;
            }
            else if (service.Contains(Keywords.DAMPER) || product == Keywords.DAMPER)
            {
                return TreeNodeType.DuctAccessory;
            }
            else if (service.Contains(Keywords.CAP))
            {
                return TreeNodeType.Cap;
            }
            else if (service.Contains(Keywords.TEE) || service.Contains(Keywords.WYE))
            {
                return TreeNodeType.TeeBranch;
            }
            else if (IsReducerFitting(node))
            {
                return TreeNodeType.ReducerFitting;
            }
            // Fabrication parts that match no keyword are typed like curves, by out-degree.
            return branches > 1 ? TreeNodeType.Branch : TreeNodeType.Route;
        }

        private bool IsTJoin(ISchematicNode node)
        {
            var lcurve = node.Location as LocationCurve;
            if (lcurve == null)
            {
                return false;
            }
            if (node.InputConnector == null)
            {
                return false;
            }
            // The curve is evaluated at normalized parameters 0 and 1, its two ends. For a curve
            // from 0 to 10 with the input connector at 4, d0 is 4 and d1 is 6, so the result is
            // true; a connector exactly at either end gives a zero distance and false.
            double d0 = lcurve.Curve.Evaluate(0, true).DistanceTo(node.InputConnector.Origin);
            double d1 = lcurve.Curve.Evaluate(1, true).DistanceTo(node.InputConnector.Origin);
            return d1 > 0 && d0 > 0;
        }

        private bool IsTConnector(ISchematicNode node)
        {
            // A tee connector needs at least two outgoing edges.
            if (_graph.OutDegree(node) < 2)
            {
                return false;
            }

            // Any outgoing edge whose Direction is almost equal to 1 within 0.1 rules out a tee.
            return !_graph.OutEdges(node).Any(e => e.Direction.IsAlmostEqual(1, 0.1));
        }

    }
}
