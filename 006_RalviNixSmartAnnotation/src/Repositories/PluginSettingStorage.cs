/*
 * Loads and saves the plugin-wide PluginSettingModel as JSON in the app-data folder, holding the
 * last loaded or saved value in a static field that all instances share.
 */
using System.IO;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Models;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace RalviNix.SmartAnnotation.Repositories;

internal class PluginSettingStorage : IPluginSettingStorage
{
  private static PluginSettingModel _cachedValue;

  public PluginSettingModel GetSetting()
  {
    // Once a value is cached the file is not read again, so edits made to the file outside
    // SetSetting go unseen while the static value lives.
    if (_cachedValue != null) return _cachedValue;

    var filePath = GetSettingFilePath();
    // A missing file gives a fresh default that is not cached, so every call rechecks the disk
    // until a setting is saved.
    if (!File.Exists(filePath)) return DefaultConfigModel();

    var content = File.ReadAllText(filePath);
    return _cachedValue = JsonConvert.DeserializeObject<PluginSettingModel>(content);
  }

  private PluginSettingModel DefaultConfigModel()
  {
    return new PluginSettingModel
    {
      AutoUpdateFabricationParameter = true
    };
  }

  public void SetSetting(PluginSettingModel settingModel)
  {
    // The cache is updated before the write, so if writing throws, GetSetting still returns the
    // new value.
    _cachedValue = settingModel;
    var filePath = GetSettingFilePath();
    var content = JsonConvert.SerializeObject(settingModel);
    File.WriteAllText(filePath, content);
  }

  private string GetSettingFilePath()
  {
    return Path.Combine(Constant.Path.AppDataFolderPath, Names.PluginSettingFile);
  }
}
