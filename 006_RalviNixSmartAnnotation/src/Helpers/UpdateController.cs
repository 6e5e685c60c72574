namespace RalviNix.SmartAnnotation.Helpers
{
    public static class UpdateController
    {
        /// <summary>
        /// Route of the update check, appended to the ApiUrl setting and followed by the installed version.
        /// </summary>
        public const string NextUpdate = "api/update/";

        /// <summary>
        /// The next version the server names when there is no newer one.
        /// </summary>
        public const string NoUpdateAvailable = "none";
    }
}
