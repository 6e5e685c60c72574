/*
 * Holds the branch a node lies on: the shared main branch has depth 0, and every other branch
 * comes from an explicit cast of its label. Equality and hashing use the label alone.
 */
using System;
using System.Linq;
using RalviNix.SchematicTools.Properties;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Branch a node belongs to: the main branch, or a nested label like "2.1" whose depth is its
    /// indentation.
    /// </summary>
    public class Branch : IBranch, IEquatable<Branch>
    {
        public static readonly Branch MainBranch = new Branch(Resources.Main, 0);

        private Branch(string label, int indentation)
        {
            Label = label;
            Indentation = indentation;
        }

        /// <summary>
        /// The depth is the number of non-empty dot-separated parts. For example, "2.1" gives 2 and
        /// "3." gives 1.
        /// </summary>
        public static explicit operator Branch(string label) =>
            new Branch(label, label.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Count());

        public string Label { get; }
        public int Indentation { get; }

        /// <summary>
        /// Indentation is not compared, so two branches with the same label are equal.
        /// </summary>
        public bool Equals(Branch other) => other is not null && other.Label == Label;
        public override bool Equals(object obj) => Equals(obj as Branch);
        public override int GetHashCode() => Label?.GetHashCode() ?? 0;
        public override string ToString() => Label;
    }
}
