/*
 * Templates are addressed by string name throughout and served both as SettingTemplateModel and as
 * SettingTemplateViewModel; every model getter or creator has a view-model counterpart with
 * matching parameters.
 */
using RalviNix.SmartAnnotation.Models;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Repositories
{
    /// <summary>
    /// Use this repository as a single source of truth for the setting 
    /// information.
    /// Settings are saved in temporary storage in the shape of models.
    /// </summary>
    public interface ISettingsTemplateRepository
    {
        SettingTemplateModel GetDefaultSettingTemplate();

        List<SettingTemplateModel> GetSettingTemplates();
        List<SettingTemplateModel> GetSettingTemplatesIncludeDefaultTemplate();
        
        SettingTemplateModel GetSettingTemplate(string name);
        
        /// <summary>
        /// Creation takes a name, a SettingTemplateType and a list of TagSettingModel entries, and
        /// its view-model twin takes the same three.
        /// </summary>
        SettingTemplateModel CreateNewSettingTemplateModel(string name, SettingTemplateType type, 
            List<TagSettingModel> tagPositions);
        
        /// <summary>
        /// The default template is chosen by name, not by passing a model.
        /// </summary>
        void SetDefaultSettingTemplate(string settingTemplateName);
        
        /// <summary>
        /// Import reads from a file path and reports through a bool, while ExportSetting receives a
        /// model and no path.
        /// </summary>
        bool ImportNewTemplate(string settingTemplateFilePath);
        
        void ExportSetting(SettingTemplateModel settingTemplate);
        
        void DeleteSetting(string activeTemplate);

        /// <summary>
        /// SetToStorage takes a whole model, whereas DeleteSetting takes only a template name.
        /// </summary>
        void SetToStorage(SettingTemplateModel settingTemplate);

        ViewModels.SettingTemplateViewModel GetSettingTemplateViewModel(string name);

        ViewModels.SettingTemplateViewModel GetDefaultSettingTemplateViewModel();

        List<ViewModels.SettingTemplateViewModel> GetSettingTemplateViewModels();

        List<ViewModels.SettingTemplateViewModel> GetSettingTemplateViewModelsIncludeDefaultTemplate();

        ViewModels.SettingTemplateViewModel CreateNewSettingTemplateViewModel(string defaultSettingName, 
            SettingTemplateType type, List<TagSettingModel> settingsList);

        IList<Models.SettingTemplate.DimensionStyleModel> GetDimensionStyles();
        IList<ElementCategoryModel> GetMepCategories();
    }
}
