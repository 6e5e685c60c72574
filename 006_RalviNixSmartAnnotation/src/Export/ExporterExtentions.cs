namespace RalviNix.SmartAnnotation.Export
{
    internal static class ExporterExtentions
    {
        /// <summary>
        /// Joins an instance's unique id to the stable representation of a reference in its family
        /// geometry, giving a reference to that geometry through the instance.
        /// </summary>
        public const string StableRepresentationSeparatorString = ":0:INSTANCE:";
    }
}
