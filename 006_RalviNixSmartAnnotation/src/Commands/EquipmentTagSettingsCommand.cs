using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Commands
{
    /// <summary>
    /// Holds the open v0 tag-settings editor; the editor clears it when it closes, so a closed
    /// window is not reused.
    /// </summary>
    public static class EquipmentTagSettingsCommand
    {
        public static TagsSettingUI TagsSettingView { get; set; }
    }
}
