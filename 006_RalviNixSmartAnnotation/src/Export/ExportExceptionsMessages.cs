namespace RalviNix.SmartAnnotation.Export
{
    /// <summary>
    /// Log texts of the DXF export.
    /// </summary>
    internal static class ExportExceptionsMessages
    {
        public static string ExportError => "The view could not be exported to DXF.";
    }
}
