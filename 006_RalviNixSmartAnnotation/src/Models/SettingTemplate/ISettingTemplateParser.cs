/*
 * Parse turns a JSON string into a SettingTemplateModel.
 */
namespace RalviNix.SmartAnnotation.Models.SettingTemplate
{
    public interface ISettingTemplateParser
    {
        SettingTemplateModel Parse(string json);
    }
}
