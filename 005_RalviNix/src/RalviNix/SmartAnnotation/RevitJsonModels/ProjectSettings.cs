/*
 * Holds a default setting template name and an optional arrange template id.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ProjectSettings
    {
        public string DefaultSettingTemplate {get;set;}
        /// <summary>
        /// Nullable, so a missing id stays null rather than becoming zero.
        /// </summary>
        public int? ArrangeTemplateId { get; set; }
    }
}
