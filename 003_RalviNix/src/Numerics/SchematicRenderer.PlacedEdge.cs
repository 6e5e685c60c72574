/*
 * Holds one edge together with the drawing coordinates of its two ends, so DrawGraph can set aside
 * edges joining different levels and draw them after all nodes, ordered by SourPoint.X. Equality
 * and hashing cover the runtime type, the edge and both points, with points compared by their X
 * and Y values. All three properties are settable, so changing one alters the hash of an instance
 * already stored in a hashed collection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Runtime.CompilerServices;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Resources = RalviNix.SchematicTools.Properties.Resources;


namespace Numerics
{
    internal partial class SchematicRenderer
    {
        private class PlacedEdge : IEquatable<PlacedEdge>
        {
            private ISchematicEdge edge;
            /// <summary>
            /// Source end of the edge in drawing coordinates; Point is a struct, so the value
            /// passed to the constructor is copied in.
            /// </summary>
            private Point sourPoint;
            private Point targetPoint;

            public PlacedEdge(ISchematicEdge edge, Point source, Point target)
            {
                this.edge = edge;
                sourPoint = source;
                targetPoint = target;
            }

            /// <summary>
            /// Part of both Equals and the hash, so a derived instance never equals a base one
            /// holding the same edge and points.
            /// </summary>
            protected virtual Type EqualityContract
            {
                get
                {
                    return typeof(PlacedEdge);
                }
            }

            public ISchematicEdge Edge
            {
                get { return edge; }
                set { edge = value; }
            }

            public Point SourPoint
            {
                get { return sourPoint; }
                set { sourPoint = value; }
            }

            public Point TargetPoint
            {
                get { return targetPoint; }
                set { targetPoint = value; }
            }

            /// <summary>
            /// Yields the Resources.Edge text, then "{ Edge = …, SourPoint = …, TargetPoint = … }"
            /// with the edge's own ToString and each point's text.
            /// </summary>
            public override string ToString()
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(Resources.Edge);
                stringBuilder.Append(" { ");
                if (this.AppendFields(stringBuilder))
                {
                    stringBuilder.Append(" ");
                }
                stringBuilder.Append("}");
                return stringBuilder.ToString();
            }

            protected virtual bool AppendFields(StringBuilder builder)
            {
                // Throws InsufficientExecutionStackException rather than overflowing when the
                // edge's own ToString recurses deeply.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                builder.Append("Edge");
                builder.Append(" = ");
                builder.Append(this.Edge);
                builder.Append(", ");
                builder.Append("SourPoint");
                builder.Append(" = ");
                builder.Append(this.SourPoint.ToString());
                builder.Append(", ");
                builder.Append("TargetPoint");
                builder.Append(" = ");
                builder.Append(this.TargetPoint.ToString());
                return true;
            }

            public static bool operator !=(PlacedEdge left, PlacedEdge right)
            {
                return !(left == right);
            }

            public static bool operator ==(PlacedEdge left, PlacedEdge right)
            {
                // Same reference, including both null, is true; a null left against a non-null
                // right is false without calling Equals.
                return (object)left == right || ((object)left != null && left.Equals(right));
            }

            public override int GetHashCode()
            {
                // Folds four hashes with the same multiply-and-add step, so two instances equal
                // under Equals always produce the same value.
                return (((EqualityComparer<Type>.Default.GetHashCode(this.EqualityContract) * -1521134295 + EqualityComparer<ISchematicEdge>.Default.GetHashCode(this.edge)) * -1521134295 + EqualityComparer<Point>.Default.GetHashCode(this.sourPoint)) * -1521134295 + EqualityComparer<Point>.Default.GetHashCode(this.targetPoint));
            }

            public override bool Equals(object obj)
            {
                return this.Equals(obj as PlacedEdge);
            }

            /// <summary>
            /// Points compare by exact X and Y values here, unlike the tolerance-based
            /// IsAlmostEqual checks the renderer uses.
            /// </summary>
            public virtual bool Equals(PlacedEdge other)
            {
                return (object)this == other || ((object)other != null && this.EqualityContract == other.EqualityContract && EqualityComparer<ISchematicEdge>.Default.Equals(this.edge, other.edge) && EqualityComparer<Point>.Default.Equals(this.sourPoint, other.sourPoint) && EqualityComparer<Point>.Default.Equals(this.targetPoint, other.targetPoint));
            }

            /// <summary>
            /// The copy shares the edge reference but holds its own copies of both points, so
            /// moving a point on the clone leaves the original unchanged.
            /// </summary>
            public virtual PlacedEdge Clone()
            {
                return new PlacedEdge(this);
            }

            protected PlacedEdge(PlacedEdge original)
            {
                this.edge = original.edge;
                this.sourPoint = original.sourPoint;
                this.targetPoint = original.targetPoint;
            }

            /// <summary>
            /// Supports var (edge, source, target) = placed, in the same order as the constructor's
            /// parameters.
            /// </summary>
            public void Deconstruct(out ISchematicEdge edge, out Point source, out Point target)
            {
                edge = this.Edge;
                source = this.SourPoint;
                target = this.TargetPoint;
            }
        }
    }
}
