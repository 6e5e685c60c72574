namespace RalviNix.SmartAnnotation.Helpers
{
    public static class IssueReportingConstants
    {
        /// <summary>
        /// Route of the issue report, appended to the ApiUrl setting.
        /// </summary>
        public const string LogAPI = "api/issue";
    }
}
