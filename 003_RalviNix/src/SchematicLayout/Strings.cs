/*
 * Fixed exception messages for rules the schematic layout checks, such as at most three neighbours
 * per node and no tee branch with three children; keeping them as constants lets throw sites share
 * one text.
 */
namespace SchematicLayout
{
    /// <summary>
    /// Messages of the layout's consistency errors.
    /// </summary>
    internal static class Strings
    {
        public const string ExceptionForUnevaluatedComparison = "The direction of a branch edge could not be compared.";
        public const string ExceptionForNodeWithMoreThanThreeNeighbors = "A node has more than three neighbours.";
        public const string ExceptionFor3ChildedTBranch = "A tee branch has three children.";
        public const string ExceptionForElbowBeingConnectedUpFromPreviousSouth = "An elbow is connected up from a node reached going south.";
        public const string ExceptionForElbowBeingConnectedDownFromPreviousUp = "An elbow is connected down from a node reached going up.";
    }
}
