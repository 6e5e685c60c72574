/*
 * Storage contract for settings: a string GUID, project settings as a get/set pair, setting
 * template files listed, loaded and deleted by name, and fabrication service groups.
 */
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.RevitJsonModels;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Repositories
{
    public interface ISettingsStorage
    {
        string GetGUID();

        void SetInfo(SettingTemplateModel settingTemplate);

        void SetProjectSettings(ProjectSettings projectSetting);

        ProjectSettings GetProjectSettings();

        string GetDefaultTemplateName();

        IEnumerable<SettingTemplateFile> GetSettingTemplates();

        SettingTemplateFile LoadSettingTemplate(string settingTemplateName);

        void DeleteSettingFile(string settingTemplateName);

        /// <summary>
        /// Fabrication groups go in as a sequence through CacheFabricationServices and come back as
        /// a sequence through GetCachedFabricationServices.
        /// </summary>
        IEnumerable<FabricationGroupModel> GetCachedFabricationServices();
        void CacheFabricationServices(IEnumerable<FabricationGroupModel> data);
    }
}
