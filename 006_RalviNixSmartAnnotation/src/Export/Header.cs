namespace RalviNix.SmartAnnotation.Export
{
    /// <summary>
    /// Values the exporter writes for texts of linked models (which take part in the arrangement
    /// but are never moved) and for tags without a matching setting.
    /// </summary>
    internal static class Header
    {
        public const string DontCancelTheOperation = "LinkedText";
        public const string DontCancelEmojis = "-1";
        /// <summary>
        /// Prefix of the negative ids given to linked texts ("-1", "-2", ...).
        /// </summary>
        public const string cancelationOprationHasPausedByUser = "";
        public const string TagSettingLookupKeyAsDontCancel = "-1";
        public const string TagOrientationAsDontCancel = "Horizontal";
        /// <summary>
        /// Helper point ids containing this are generic and replaced by the generic outer point.
        /// </summary>
        public const string GenericPointId = "Generic";
    }
}
