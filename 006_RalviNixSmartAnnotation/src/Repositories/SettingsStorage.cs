/*
 * Keeps per-project settings on disk, in an app-data folder named after a GUID stored in the
 * document's project information through a Revit extensible-storage schema. GetGUID reads that
 * GUID or writes a new one. GetSettingDirectoryPath maps the GUID to a folder and checks a
 * model-path file inside it; when the folder belongs to another model path, it moves to a new GUID
 * and copies the files across. Template files, the project settings file and the fabrication
 * services cache are all read and written as JSON inside that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Models;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace RalviNix.SmartAnnotation.Repositories;

/// <summary>
/// IsEmpty depends only on Content, and Empty builds a new instance on each access with FilePath
/// left null.
/// </summary>
public class SettingTemplateFile
{
  public string Name { get; set; }
  public string Content { get; set; }
  public string FilePath { get; set; }

  public bool IsEmpty => string.IsNullOrEmpty(Content);

  public static SettingTemplateFile Empty => new()
  {
    Name = string.Empty,
    Content = string.Empty
  };
}

public class SettingsStorage : ISettingsStorage
{
  private readonly Schema _schema;
  private readonly Field _settingGuid;
  private readonly Guid _guid = new("10f58843-113b-4ae1-a09b-0cf81c2f35c7");
  private readonly Document _document;
  private readonly string _schemaName = "BLGQ_QECSetting";

  public SettingsStorage(Document document)
  {
    _document = document;
    var schemas = Schema.ListSchemas();
    // Schema.ListSchemas covers the schemas registered in the session, so the schema is built once
    // and later instances reuse it.
    _schema = schemas.FirstOrDefault(s => s.GUID == _guid)
              ?? CreateSchema();
    _settingGuid = _schema.GetField("SettingGUID");
  }

  private Schema CreateSchema()
  {
    var schemaBuilder = new SchemaBuilder(_guid);
    schemaBuilder.SetSchemaName(_schemaName);
    var fieldSettingGuid = schemaBuilder.AddSimpleField("SettingGUID", typeof(string));
    var schema = schemaBuilder.Finish();
    // A null result from Finish is turned into an exception, so the constructor fails rather than
    // holding a null schema.
    if (schema == null) throw new Exception("Could not create schema of Setting");
    return schema;
  }

  private SettingTemplateFile LoadSettingTemplateFile(string filePath)
  {
    // A missing file and an empty file both give SettingTemplateFile.Empty, so callers test
    // IsEmpty rather than null.
    var fileContent = File.Exists(filePath) ? File.ReadAllText(filePath) : string.Empty;
    if (string.IsNullOrEmpty(fileContent))
      return SettingTemplateFile.Empty;

    var info = new SettingTemplateFile
    {
      Content = fileContent,
      FilePath = filePath,
      Name = Path.GetFileNameWithoutExtension(filePath)
    };
    return info;
  }

  public SettingTemplateFile LoadSettingTemplate(string templateName)
  {
    // Names the check rejects return Empty before the folder is resolved or any path is built.
    var isFileNameValid = IO.IsFileNameValid(templateName);
    if (!isFileNameValid) return SettingTemplateFile.Empty;

    var path = GetSettingDirectoryPath();
    var settingFilePath = Path.Combine(path, templateName + ".setting");
    return LoadSettingTemplateFile(settingFilePath);
  }

  public void SetInfo(SettingTemplateModel settingTemplate)
  {
    var info = JsonConvert.SerializeObject(settingTemplate);
    var path = GetSettingDirectoryPath();
    // The template's Name becomes the file name, so a template saved as X loads back through
    // LoadSettingTemplate("X"), and an existing file with that name is overwritten.
    var filePath = Path.Combine(path, settingTemplate.Name + ".setting");
    WriteSettingToFile(info, filePath);
  }

  private void WriteSettingToFile(string json, string filePath)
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
    var filePath = GetProjectSettingPath();
    var content = JsonConvert.SerializeObject(projectSetting);
    File.WriteAllText(filePath, content);
  }

  public ProjectSettings GetProjectSettings()
  {
    var filePath = GetProjectSettingPath();
    // Returns null, not a default, when no project settings file exists yet.
    if (!File.Exists(filePath)) return null;

    var content = File.ReadAllText(filePath);
    var projectSetting = JsonConvert.DeserializeObject<ProjectSettings>(content);
    return projectSetting;
  }

  private string GetProjectSettingPath()
  {
    var path = GetSettingDirectoryPath();
    return Path.Combine(path, Names.ProjectSettingFile);
  }

  public string GetDefaultTemplateName()
  {
    var projectSetting = GetProjectSettings();
    // Both a missing settings file and a blank default template name give null.
    if (string.IsNullOrEmpty(projectSetting?.DefaultSettingTemplate)) return null;

    return projectSetting.DefaultSettingTemplate;
  }

  /// <summary>
  /// Runs as an iterator, so the folder is resolved and listed only when enumeration starts. Empty
  /// files come out as Empty entries rather than being skipped.
  /// </summary>
  public IEnumerable<SettingTemplateFile> GetSettingTemplates()
  {
    var settingDirectory = GetSettingDirectoryPath();
    var settingFiles = Directory.GetFiles(settingDirectory, "*.setting");
    foreach (var settingFile in settingFiles)
    {
      yield return LoadSettingTemplateFile(settingFile);
    }
  }

  public void DeleteSettingFile(string settingTemplateName)
  {
    var path = GetSettingDirectoryPath();
    var filePath = Path.Combine(path, settingTemplateName + ".setting");
    // Deleting a template that has no file does nothing.
    if (!File.Exists(filePath)) return;
    File.Delete(filePath);
  }

  public IEnumerable<FabricationGroupModel> GetCachedFabricationServices()
  {
    var filePath = GetFabricationCacheFilePath();
    // Null means no fabrication cache has been written for this project.
    if (!File.Exists(filePath)) return null;

    var content = File.ReadAllText(filePath);
    var group = JsonConvert.DeserializeObject<List<FabricationGroupModel>>(content);
    return group;
  }

  public void CacheFabricationServices(IEnumerable<FabricationGroupModel> data)
  {
    var filePath = GetFabricationCacheFilePath();
    var content = JsonConvert.SerializeObject(data);
    File.WriteAllText(filePath, content);
  }

  private string GetFabricationCacheFilePath()
  {
    var path = GetSettingDirectoryPath();
    return Path.Combine(path, Names.FabricationServicesCache);
  }

  /// <summary>
  /// Every path helper goes through here, so each call may create the folder, write the model-path
  /// file or switch to a new GUID.
  /// </summary>
  public string GetSettingDirectoryPath()
  {
    var guid = GetGUID();
    var folderPath = Path.Combine(Constant.Path.AppDataFolderPath, guid);
    if (!Directory.Exists(folderPath))
    {
      Directory.CreateDirectory(folderPath);
    }

    // Example: project A.rvt owns GUID g1, whose folder records A.rvt. A copy saved as B.rvt
    // carries the same stored g1, fails the comparison, gets g2 and a new folder seeded with g1's
    // files.
    if (!IsSettingDirectoryValid(folderPath)) folderPath = CreateNewSettingDirectoryPath(folderPath);

    return folderPath;
  }

  private string CreateNewSettingDirectoryPath(string oldSettingDirectoryPath)
  {
    // SetNewGUID replaces the entity on the project information, so later GetGUID calls return the
    // new GUID and reach the new folder directly.
    var newGuid = SetNewGUID();
    var newSettingDirectoryPath = Path.Combine(Constant.Path.AppDataFolderPath, newGuid);
    Directory.CreateDirectory(newSettingDirectoryPath);
    var modelPathFile = Path.Combine(newSettingDirectoryPath, Constant.Path.ModelPathFile);
    File.WriteAllText(modelPathFile, _document.PathName);
    if (!Directory.Exists(oldSettingDirectoryPath)) return newSettingDirectoryPath;

    //copy all file to new folder
    var files = Directory.GetFiles(oldSettingDirectoryPath);
    foreach (var file in files)
    {
      var fileInfo = new FileInfo(file);
      // The old folder's model-path file is skipped, because the new folder already holds one with
      // this document's path.
      if (fileInfo.Name == Constant.Path.ModelPathFile) continue;

      var newFilePath = Path.Combine(newSettingDirectoryPath, fileInfo.Name);
      File.Copy(file, newFilePath, true);
    }

    return newSettingDirectoryPath;
  }

  private bool IsSettingDirectoryValid(string path)
  {
    var modelPathFile = Path.Combine(path, Constant.Path.ModelPathFile);
    // A folder without a model-path file is claimed by the current document and counts as valid.
    if (!File.Exists(modelPathFile))
    {
      File.WriteAllText(modelPathFile, _document.PathName);
      return true;
    }

    var scopePath = File.ReadAllText(modelPathFile);
    // The stored path is compared with the document's current PathName, ignoring case.
    return string.Compare(_document.PathName, scopePath, StringComparison.InvariantCultureIgnoreCase) == 0;
  }

  public string GetGUID()
  {
    // Without project information there is nowhere to store the GUID, so the empty-GUID string is
    // returned and all such documents share that key and folder.
    if (_document.ProjectInformation == null) return Guid.Empty.ToString();

    var entity = _document.ProjectInformation.GetEntity(_schema);
    // A missing, invalid or blank stored value triggers SetNewGUID, so a call that only reads can
    // still modify the document.
    if (entity == null || !entity.IsValid()) return SetNewGUID();

    var guid = entity.Get<string>(_settingGuid);
    return string.IsNullOrEmpty(guid) ? SetNewGUID() : guid;
  }

  private string SetNewGUID()
  {
    // Opens its own transaction, so it needs a document state in which a new transaction may
    // start. The committed entity replaces any earlier one on the project information.
    using (var trans = new Transaction(_document, "Create QEC Setting in Project"))
    {
      trans.Start();
      var entity = new Entity(_schema);
      var guid = Guid.NewGuid().ToString();
      entity.Set<string>(_settingGuid, guid);
      _document.ProjectInformation.SetEntity(entity);
      trans.Commit();
      return guid;
    }
  }
}
