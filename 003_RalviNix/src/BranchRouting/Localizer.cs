namespace BranchRouting
{
    /// <summary>
    /// Messages of the routing steps.
    /// </summary>
    internal static class Localizer
    {
        public const string ElementCountError = "Unexpected number of elements at a route node.";
    }
}
