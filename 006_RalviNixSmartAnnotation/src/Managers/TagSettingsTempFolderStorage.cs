/*
 * Keeps tag setting templates and project settings as JSON files in a per-project folder under
 * Constants.TempFolderPath. The folder's name is a GUID string stored in an extensible-storage
 * entity on the document's Project Information. The constructor finds or registers the schema by
 * GUID and caches its folder field. Every path helper then goes through GetSettingDirectoryPath,
 * which reads that stored name, or creates and commits one, and makes the folder on demand. The
 * default template is found by reading the project settings file for its name.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.RevitJsonModels;
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.Managers
{
    public class TagSettingsTempFolderStorage : TagSettingsStorageBase
    {
        private readonly Guid _schemaGuid = new Guid(Constants.SchemaGuid);
        private readonly string _schemaName = Constants.SchemaName;
        private readonly Schema _schema;
        private readonly Field _field;
        public TagSettingsTempFolderStorage(Document document) : base(document)
        {
            var schemas = Schema.ListSchemas();
            // The schema is looked up by GUID through Predicate first, and CreateSchema runs only
            // when no registered schema matches.
            _schema = schemas.FirstOrDefault(Predicate) ?? CreateSchema();
            _field = _schema.GetField(Constants.ProjectFolderPath);
        }

        private Schema CreateSchema()
        {
            var sb = new SchemaBuilder(_schemaGuid);
            sb.SetSchemaName(_schemaName);
            // The schema has a single string field, which holds the folder name that GetFileName
            // reads and CreateEntity writes.
            var fb = sb.AddSimpleField(Constants.ProjectFolderPath, typeof(string));
            var s = sb.Finish();
            if (s == null) throw new Exception($"Cannot register schema on Project Information");
            return s;
        }
        public override void Dispose()
        {
        }
        public SettingTemplateModel GetInfo(string filePath)
        {
            // A missing file and an empty file both fall back to the default model rather than
            // failing deserialization.
            var infoJson = !File.Exists(filePath) ? string.Empty : File.ReadAllText(filePath);
            if (string.IsNullOrEmpty(infoJson))
            {
                return SettingTemplateModel.InstanceDefaultModel(null);
            }
            return DeserializeSettingsJson(infoJson);
        }
        public override string GetJson()
        {
            // This is null when no default template is named; File.Exists(null) returns false, so
            // GetJson then returns an empty string.
            var filePath = GetDefaultConfigFilePath();
            var infoJson = !File.Exists(filePath) ? string.Empty : File.ReadAllText(filePath);
            return infoJson;
        }
        internal string GetInfoDetail(Document doc, string name)
        {
            var targetFolder = GetSettingDirectoryPath();
            // Unlike GetInfo, there is no existence check here, so a missing template file makes
            // File.ReadAllText throw.
            var settingsFile = Path.Combine(targetFolder, name + Constants.SettingsFileExtension);
            return File.ReadAllText(settingsFile);
        }


        public override void SetInfo(SettingTemplateModel settingTemplate)
        {
            var setting = JsonConvert.SerializeObject(settingTemplate);
            var targetFolder = GetSettingDirectoryPath();
            // A template named "Default" becomes Default plus the settings extension in the
            // project folder; saving another template with the same name overwrites it, because
            // StreamWriter(path) truncates the file.
            var settingsFilePath = Path.Combine(targetFolder, settingTemplate.Name + Constants.SettingsFileExtension);
            WriteInfo(setting, settingsFilePath);
        }

        private void WriteInfo(string json, string filePath)
        {
            using (var writer = new StreamWriter(filePath))
            {

                writer.WriteLine(json);
                writer.Flush();
                writer.Dispose();
            }
        }
        public void SetProjectSettings(ProjectSettings projectSetting)
        {
            var filePath = GetProjectSettingFilePath();

            var json = JsonConvert.SerializeObject(projectSetting);
            File.WriteAllText(filePath, json);
        }
        public ProjectSettings GetProjectSettings()
        {
            var filePath = GetProjectSettingFilePath();
            // Null means no project settings have been saved yet, and GetDefaultConfigFilePath
            // handles that through its null-conditional check.
            if (!File.Exists(filePath)) return null;

            var json = File.ReadAllText(filePath);
            var projectSettings = JsonConvert.DeserializeObject<ProjectSettings>(json);
            return projectSettings;
        }

        private string GetProjectSettingFilePath()
        {
            var targetFolder = GetSettingDirectoryPath();
            return Path.Combine(targetFolder, Constants.ProjectSettingsFileName);
        }
        public string GetDefaultConfigFilePath()
        {
            var projectSettings = GetProjectSettings();
            if (string.IsNullOrEmpty(projectSettings?.DefaultSettingTemplate)) return null;
            var targetFolder = GetSettingDirectoryPath();
            return Path.Combine(targetFolder, projectSettings.DefaultSettingTemplate + Constants.SettingsFileExtension);
        }

        private string GetSettingsFilePath(string jsonFileName)
        {
            var targetFolder = GetSettingDirectoryPath();
            return Path.Combine(targetFolder, jsonFileName + Constants.SettingsFileExtension);
        }
        public string GetSettingDirectoryPath()
        {
            var tempFolder = GetFileName();
            var targetFolder = Path.Combine(Constants.TempFolderPath, tempFolder);
            // The folder is created lazily here, so callers that write files never need to check
            // for it first.
            if (!Directory.Exists(targetFolder))
            {
                Directory.CreateDirectory(targetFolder);
            }
            return targetFolder;

        }

        private string GetFileName()
        {
            var entity = Document.ProjectInformation.GetEntity(_schema);
            // A missing or invalid entity, or an empty stored name, leads to CreateEntity, which
            // assigns a fresh folder name.
            if (entity == null || !entity.IsValid()) return CreateEntity();

            var folderName = entity.Get<string>(_field);
            return string.IsNullOrEmpty(folderName) ? CreateEntity() : folderName;
        }

        private string CreateEntity()
        {
            // Storing the entity changes the document, so it runs in its own transaction; any path
            // lookup that reaches this point needs a document state where a new transaction can
            // start.
            using (var t = new Transaction(Document, "Create entity on project information"))
            {
                t.Start();
                var entity = new Entity(_schema);
                // A new GUID string gives each project its own settings folder, and later calls
                // reuse it because it is stored on Project Information.
                var folderName = Guid.NewGuid().ToString();
                entity.Set(_field, folderName);
                Document.ProjectInformation.SetEntity(entity);
                t.Commit();
                return folderName;
            }
        }

        private bool Predicate(Schema schema) => schema.GUID == _schemaGuid;
    }
}
