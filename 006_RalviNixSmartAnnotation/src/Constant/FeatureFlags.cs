namespace RalviNix.SmartAnnotation.Constant
{
    public static class FeatureFlags
    {
        /// <summary>
        /// When set, message boxes are only logged (runs without a user, such as batch jobs and tests).
        /// </summary>
        public static bool SilentMode { get; set; }
    }
}
