using RalviNix.SmartAnnotation.Helpers;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate
{
    /// <summary>
    /// Template versions the parser reads; a V2 template is written with CurrentVersion, the last
    /// numbered version before templates took the add-in id.
    /// </summary>
    public static class TemplateSupportedVersionTable
    {
        public const string CurrentVersion = Constants.Version2;
    }
}
