using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// A class that contains the settings of an annotation request.
    /// </summary>
    public class AnnotationSetting
    {
        public AnnotationJobAction Action { get; set; }
        public ArrangementMode ArrangementMode { get; set; }
        /// <summary>
        /// Holds the template whose settings are applied when the job runs.
        /// </summary>
        public SettingTemplateModel SettingTemplate { get; set; }
    }
}
