/*
 * Pairs a schematic node with the node it was reached from, giving DrawGraph a value that compares
 * by both references, so its visited set tells visits apart by path. Two visits are equal only
 * when their runtime type, parent and node all match under the nodes' default equality. The same
 * node reached from a different parent therefore counts as a new visit.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Resources = RalviNix.SchematicTools.Properties.Resources;


namespace Numerics
{
    internal partial class SchematicRenderer
    {
        private class NodeVisit : IEquatable<NodeVisit>
        {
            /// <summary>
            /// Null for the root visit pushed at the start of a walk; DrawGraph then skips its
            /// hidden-node test for that visit.
            /// </summary>
            private ISchematicNode parent;
            private ISchematicNode node;

            public NodeVisit(ISchematicNode parent, ISchematicNode node)
            {
                this.parent = parent;
                this.node = node;
            }

            /// <summary>
            /// Compared in Equals and mixed into the hash, so an instance of a derived type never
            /// equals a plain NodeVisit even with the same parent and node.
            /// </summary>
            protected virtual Type EqualityContract
            {
                get
                {
                    return typeof(NodeVisit);
                }
            }

            public ISchematicNode Parent
            {
                get { return parent; }
                set { parent = value; }
            }

            public ISchematicNode Node
            {
                get { return node; }
                set { node = value; }
            }

            /// <summary>
            /// Produces the Resources.Stack text followed by "{ Parent = …, Node = … }", using each
            /// node's own ToString.
            /// </summary>
            public override string ToString()
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(Resources.Stack);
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
                // Throws InsufficientExecutionStackException instead of overflowing the stack when
                // the appended node text recurses deeply.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                builder.Append("Parent");
                builder.Append(" = ");
                builder.Append(this.Parent);
                builder.Append(", ");
                builder.Append("Node");
                builder.Append(" = ");
                builder.Append(this.Node);
                return true;
            }

            public static bool operator !=(NodeVisit left, NodeVisit right)
            {
                return !(left == right);
            }

            public static bool operator ==(NodeVisit left, NodeVisit right)
            {
                // The reference check first makes null == null true; a null left with a non-null
                // right is false without calling Equals.
                return (object)left == right || (left is object && left.Equals(right));
            }

            public override int GetHashCode()
            {
                // Folds the type, parent and node hashes by repeated multiply-and-add, covering
                // the same three parts Equals compares so equal visits hash alike; a null parent
                // contributes 0.
                return (EqualityComparer<Type>.Default.GetHashCode(this.EqualityContract) * -1521134295 + EqualityComparer<ISchematicNode>.Default.GetHashCode(this.parent)) * -1521134295 + EqualityComparer<ISchematicNode>.Default.GetHashCode(this.node);
            }

            public override bool Equals(object obj)
            {
                return this.Equals(obj as NodeVisit);
            }

            public virtual bool Equals(NodeVisit other)
            {
                return (object)this == other || (other is object && this.EqualityContract == other.EqualityContract && EqualityComparer<ISchematicNode>.Default.Equals(this.parent, other.parent) && EqualityComparer<ISchematicNode>.Default.Equals(this.node, other.node));
            }

            /// <summary>
            /// Copies both references only; the nodes themselves are shared with the clone.
            /// </summary>
            public virtual NodeVisit Clone()
            {
                return new NodeVisit(this);
            }

            protected NodeVisit(NodeVisit original)
            {
                this.parent = original.parent;
                this.node = original.node;
            }

            /// <summary>
            /// Lets callers write var (parent, node) = visit.
            /// </summary>
            public void Deconstruct(out ISchematicNode parent, out ISchematicNode node)
            {
                parent = this.Parent;
                node = this.Node;
            }
        }
    }
}
