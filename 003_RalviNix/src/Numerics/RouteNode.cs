/*
 * Holds mutable routing state for one node: a parent link, an integer grid position, per-direction
 * child flags, a prune flag, and the most recent branch and turn nodes, with edge directions
 * stored as FittingKind values. The constructor sets every member to a default, and IsVerticalEdge
 * reads only EdgeDirection.
 */
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace Numerics
{
    internal class RouteNode
    {
        #region Members + Props
        public ISchematicNode Parent { get; set; }

        public FittingKind EdgeDirection { get; set; }

        public FittingKind RelativeEdgeDirection { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public bool HasUpChild { get; set; }

        public bool HasDownChild { get; set; }

        public bool HasLeftChild { get; set; }

        public bool HasRightChild { get; set; }

        public bool IsPruned { get; set; }

        public ISchematicNode LastUpBranch { get; set; }

        public ISchematicNode LastDownBranch { get; set; }

        public ISchematicNode LastRightBranch { get; set; }

        public FittingKind BranchVerticalDirection { get; set; }

        public ISchematicNode LastVerticalTurn { get; set; }
        #endregion

        public bool IsVerticalEdge()
        {
            // Only TeeSmall and Cross count as vertical, so any other kind, including the default
            // Elbow, returns false.
            return this.EdgeDirection == FittingKind.TeeSmall ||
                   this.EdgeDirection == FittingKind.Cross;
        }

        #region Constructor
        /// <summary>
        /// References start null, coordinates start at zero, flags start false and all three
        /// FittingKind members start at Elbow, so a new node reports no children and IsVerticalEdge
        /// returns false.
        /// </summary>
        public RouteNode()
        {
            this.Parent = null;
            this.EdgeDirection = FittingKind.Elbow;
            this.RelativeEdgeDirection = FittingKind.Elbow;
            this.X = 0;
            this.Y = 0;
            this.HasUpChild = false;
            this.HasDownChild = false;
            this.HasLeftChild = false;
            this.HasRightChild = false;
            this.IsPruned = false;
            this.LastUpBranch = null;
            this.LastDownBranch = null;
            this.LastRightBranch = null;
            this.BranchVerticalDirection = FittingKind.Elbow;
            this.LastVerticalTurn = null;
        }
        #endregion
    }
}
