namespace RalviNix.SmartAnnotation.Helpers
{
    /// <summary>
    /// Routes of the update check, appended to the ApiUrl setting.
    /// </summary>
    public static class UpdateController
    {
        /// <summary>
        /// Followed by the installed version; answers the next version, if any.
        /// </summary>
        public const string NextUpdate = "api/update?version=";

        /// <summary>
        /// The next version the server reports when there is none.
        /// </summary>
        public const string NoUpdateAvailable = "none";
    }
}
