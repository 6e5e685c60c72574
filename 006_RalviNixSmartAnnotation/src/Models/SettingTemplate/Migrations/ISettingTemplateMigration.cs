/*
 * Migrate converts a template of type TIn into type TOut, and both must derive from
 * SettingTemplateModelBase.
 */
using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Migrations
{
    internal interface ISettingTemplateMigration<TIn, TOut>
        where TIn : SettingTemplateModelBase
        where TOut : SettingTemplateModelBase
    {
        TOut Migrate(TIn sourceTemplate);
    }
}
