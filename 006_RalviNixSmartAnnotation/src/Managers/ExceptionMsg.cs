namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// Log and exception texts of the element filtering and dimension measurement.
    /// </summary>
    internal static class ExceptionMsg
    {
        public const string EXCEPTION_EXPORT_RESULT_NULL = "The view has not been rendered yet.";
        public const string EXCEPTION_DIM_NULL = "The dimension is null.";
        public const string EXCEPTION_DIM_TEXT_POSITION_NULL = "The text position of dimension ";
        public const string EXCEPTION_DIM_CAPABILITY = " is unknown; its bounding box is skipped.";
    }
}
