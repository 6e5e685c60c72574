namespace RalviNix.SmartAnnotation.Constant
{
    /// <summary>
    /// Names of the undo entries of the annotation jobs.
    /// </summary>
    public static class SaLabels
    {
        public static string Arrange => "Arrange Tags";
        public static string SetTags => "Tag and Arrange";
    }
}
