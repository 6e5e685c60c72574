namespace SchematicLayout
{
    /// <summary>
    /// Words looked for (lower case) in a fabrication part's service and product names.
    /// </summary>
    internal static class Keywords
    {
        public const string DAMPER = "damper";
        public const string CAP = "cap";
        public const string TEE = "tee";
        public const string WYE = "wye";
    }
}
