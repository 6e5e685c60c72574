namespace RalviNix.SmartAnnotation.Properties
{
    /// <summary>
    /// General resource strings of the setting templates: the untitled template's name, the
    /// settings file dialog filter and the JSON keys read on import.
    /// </summary>
    public static class General
    {
        public static string DefaultTemplateName => "<untitled template>";

        public static string ExceptionGenericModelHosted => "Generic Model - Hosted";

        public static string SaveFileDialogFilter => "Setting template (*.json)|*.json";

        public static string SettingJsonVersion => "Version";

        public static string JsonDocumentGuid => "DocumentId";

        public static string ImportSettingsMigrateMessage => "The file was made by another version of the add-in for another project. Its settings will be migrated to this version. Do you want to continue?";
    }
}
