/*
 * Gets and sets one PluginSettingModel as a pair.
 */
using RalviNix.SmartAnnotation.Models;


namespace RalviNix.SmartAnnotation.Repositories
{
    public interface IPluginSettingStorage
    {
        PluginSettingModel GetSetting();
        void SetSetting(PluginSettingModel settingModel);
    }
}
