/*
 * Two template kinds: Model is 0 and therefore the default, and Link is 1.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum SettingTemplateType
    {
        Model, Link
    }
}
