namespace RalviNix.SmartAnnotation.Constant
{
    public static class Names
    {
        public const string ProjectSettingFile = "ProjectSettings.json";
        public const string PluginSettingFile = "PluginSettings.json";
        public const string FabricationServicesCache = "FabricationServices.json";
    }
}
