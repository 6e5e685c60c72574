/*
 * Groups the job action, arrangement mode and setting template chosen for annotation.
 */
namespace RalviNix.SmartAnnotation.Models;

public class AnnotationSetting
{
    public AnnotationJobAction Action { get; set; }

    public ArrangementMode ArrangementMode { get; set; }

    public SettingTemplateModel SettingTemplate { get; set; }
}
