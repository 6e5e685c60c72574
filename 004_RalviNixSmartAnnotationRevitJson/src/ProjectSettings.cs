/*
 * Names a default template, and ArrangeTemplateId is nullable so that no template differs from an
 * id of zero.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ProjectSettings
    {
        public string DefaultSettingTemplate { get; set; }
        public int? ArrangeTemplateId { get; set; }
    }
}
