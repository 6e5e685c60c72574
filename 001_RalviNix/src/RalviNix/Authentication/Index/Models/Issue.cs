namespace RalviNix.Authentication.Index.Models
{
    /// <summary>
    /// Plugin names under which issue reports are filed.
    /// </summary>
    public static class Issue
    {
        public const string Web = "Web";
    }
}
