namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// When a dimension type shows a leader to its moved text (the type's leader condition value).
    /// </summary>
    public enum DimLeaderDisplayCondition
    {
        /// <summary>
        /// Use Default: shown once the text moves past the type's threshold from the line.
        /// </summary>
        UnderPointDivergenceThreshold = 0,
        AlwaysDisplayed = 1,
        DisplayedForExtendedOrigin = 2,
    }
}
