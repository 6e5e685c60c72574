/*
 * Read model of one schematic node over a Revit element: identity and category, level and
 * level-transition data, tree role, geometry, input connector, diameters and display text. Only
 * insulation elements and branch can be set.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Schematic node
    /// </summary>
    public interface ISchematicNode : IEquatable<ISchematicNode>
    {
        bool ContainsRiser { get; }

        bool IsOnMainRoute { get; }

        bool IsLevelTransition { get; }

        LevelEdgeDirection TransitionDirection { get; }

        TreeNodeType NodeType { get; }

        int Id { get; }

        Category Category { get; }

        double Length { get; }

        int ComponentId { get; }

        ILevel Level { get; }

        IConnector InputConnector { get; }

        double SubTreeDiameter { get; }

        double MaxChildrenDiameter { get; }

        PartType PartType { get; }

        /// <summary>
        /// NodeIndex, Id and ComponentId are three distinct integer identifiers, so do not use one
        /// in place of another.
        /// </summary>
        int NodeIndex { get; }

        Location Location { get; }

        XYZ LocationPoint { get; }

        ICollection<int> InsulationElements { get; set; }

        IBranch Branch { get; set; }

        string Title { get; }

        string FamilyName { get; }
    }
}
