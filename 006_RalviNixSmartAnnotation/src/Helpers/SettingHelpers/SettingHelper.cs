using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Repositories;
using System;
using System.IO;

namespace RalviNix.SmartAnnotation.Helpers.SettingHelpers
{
    /// <summary>
    /// Reads and writes the duct numbering setting (JSON) in the project's setting folder.
    /// </summary>
    public class SettingHelper : IDisposable
    {
        private const string AutoTagSettingFile = "AutoTagSetting.json";
        private SettingsStorage _settingsStorage;

        public SettingHelper(Document document)
        {
            _settingsStorage = new SettingsStorage(document);
        }

        private string AutoTagSettingPath => Path.Combine(_settingsStorage.GetSettingDirectoryPath(), AutoTagSettingFile);

        /// <summary>
        /// Null when nothing has been saved for this project.
        /// </summary>
        public string GetAutoTagSetting()
        {
            var path = AutoTagSettingPath;
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public void SetAutoTagSetting(string setting)
        {
            File.WriteAllText(AutoTagSettingPath, setting);
        }

        public void Dispose()
        {
            _settingsStorage = null;
        }
    }
}
