namespace RalviNix.SmartAnnotation.Export
{
    /// <summary>
    /// Names used by the DXF export: transaction, layer mapping, linetype file, non-plot suffix
    /// and the id of the "file already exists" dialog.
    /// </summary>
    internal static class IdlingSmartArrangerTimerTag
    {
        public static string CreateTemporaryTransactionNameFor3DExport() => "Export View to DXF";

        public static string LayerMapping_DefaultETB_export_layer_table => "AIA";

        public static string EmbededCivil3DLinesType => "acad.lin";

        public static string MarkNonplotSuffix => "NPLT";

        public static string _DXF_Export_file_already_exists_____ => "TaskDialog_DXF_Export_File_Already_Exists";
    }
}
