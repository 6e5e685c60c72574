namespace RalviNix.SmartAnnotation.Managers
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Models;
    using Serilog;
    using Newtonsoft.Json;
    using Controls;

    /// <summary>
    /// TagSettingsStorage Implementation
    /// 
    /// Stores the tag settings in the Revit model and reads them back.
    /// </summary>
    public abstract class TagSettingsStorageBase : IDisposable
    {
        protected readonly Document Document;

        /// <summary>
        /// Ctor as Facade
        /// </summary>
        /// <param name="document">Document</param>
        public TagSettingsStorageBase(Document document)
        {
            Document = document;
        }
        /// <summary>
        /// Store settings into Revit Model
        /// </summary>
        /// <param name="settingTemplate">Settings for Manual Placement Mode</param>
        public abstract void SetInfo(SettingTemplateModel settingTemplate);


        /// <summary>
        /// Get settings from Revit Model
        /// </summary>
        /// <returns>Settings for Manual Placement Mode</returns>
        public SettingTemplateModel GetInfo()
        {
            // A null or empty value means nothing was saved, so a default model is returned
            // without parsing.
            var json = GetJson();

            // No any settings inside
            if (string.IsNullOrEmpty(json))
                return SettingTemplateModel.InstanceDefaultModel(null);

            return DeserializeSettingsJson(json);
        }

        /// <summary>
        /// Chooses the parser by prefix. Errors while parsing the new format are passed on to the
        /// caller.
        /// </summary>
        public SettingTemplateModel DeserializeSettingsJson(string json)
        {
            if (this.IsOldFormat(json))
            {
                return this.DeserializeOldPositions(json);
            }
            else
            {
                return
                JsonConvert
                    .DeserializeObject<SettingTemplateModel>(json);
            }
        }
        
        /// <summary>
        /// Wraps the old format's position list in a default model. If parsing fails, the error is
        /// logged and a default model without positions is returned.
        /// </summary>
        private SettingTemplateModel DeserializeOldPositions(string json)
        {
            try
            {
                var oldPositions =
                JsonConvert
                .DeserializeObject<List<TagPosition>>(json);

                // Create in Default State with the old positions
                return SettingTemplateModel.InstanceDefaultModel(oldPositions);
            }
            catch (Exception ex)
            {
                Log.Error(ex, TagSettingsStorageDataInconsistentException.DeserializeSettings);
                return SettingTemplateModel.InstanceDefaultModel(null);
            }
        }

        private bool IsOldFormat(string json)
        {
            // Plain prefix test. The json must not be null.
            return json.StartsWith(TagSettingsStorageDataInconsistentException.OldDataPartNotToBeSerialized);
        }

        /// <summary>
        /// Get raw settings from Revit Model
        /// </summary>
        /// <returns>Settings of the Model in string</returns>
        public abstract string GetJson();

        /// <summary>
        /// Release resources
        /// </summary>
        public abstract void Dispose();
    }
}
