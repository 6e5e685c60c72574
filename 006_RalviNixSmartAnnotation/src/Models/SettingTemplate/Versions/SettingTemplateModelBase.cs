/*
 * Base for versioned template models; each subclass reports its schema version string.
 */
namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

public abstract class SettingTemplateModelBase
{
    public abstract string Version { get; }

    protected SettingTemplateModelBase() { }
}
