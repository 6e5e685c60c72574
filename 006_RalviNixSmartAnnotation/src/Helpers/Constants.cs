/*
 * Holds the plugin's fixed strings and two computed folder paths. The strings cover dialog
 * filters, template version markers, fixed id strings, file extensions, request routes and form
 * field names, helper point ids, user messages and installer names. Only TempFolderPath and
 * LogFolderPath run code. Reading either one resolves the folder under the user's profile and
 * creates the base folder on disk.
 */
using System;
using System.IO;

namespace RalviNix.SmartAnnotation.Helpers
{
    public static class Constants
    {
        /// <summary>
        /// Dialog filter in description|pattern form; the text before the bar is shown, and the
        /// pattern after it selects files.
        /// </summary>
        public const string SettingFileFormat = "Config File (*.config)|*.config";
        public const string PulginName = "sano";
        /// <summary>
        /// Every read creates the folder if it is missing. USERPROFILE, else HOMEPATH, is read from the
        /// process environment. If both are empty, Path.Combine throws on null.
        /// </summary>
        public static string TempFolderPath
        {
            get
            {
                var variable = Environment.GetEnvironmentVariable("USERPROFILE");
                if (string.IsNullOrEmpty(variable))
                    variable = Environment.GetEnvironmentVariable("HOMEPATH");
                // The backslash in the literal makes this a nested folder two levels below the
                // profile folder.
                var path = Path.Combine(variable, "RalviNix\\sano");
                if (!Directory.Exists(path))
                {
                    // CreateDirectory also creates any missing parent folders along the path.
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// Reading this creates the base folder through TempFolderPath, but not the Logs subfolder
        /// itself.
        /// </summary>
        public static string LogFolderPath => Path.Combine(TempFolderPath, "Logs");

        // Template versions written in the "Version" field of a setting template.
        public const string Version0 = "0";
        public const string Version1 = "1";
        public const string Version2 = "2";

        /// <summary>
        /// Separators for building multi-line, tab-delimited text.
        /// </summary>
        public const string Tabs = "\t";
        public const string Enter = "\n";

        // Ids of the dimension reference models (kept in templates; never change them).
        public const string GridLineId = "c122fb04-3be9-45bb-a1eb-579b969716de";
        public const string LevelLineId = "c9fb761e-c131-4cdc-b35a-f37b63e61b2f";
        public const string NativeDuctId = "f32ccffe-a6f5-4182-b5ed-bdeceef36a7a";
        public const string PipeId = "6f3d13a1-af9e-4447-9999-7a2ff21ee104";
        public const string PipeAccessories = "edd470c8-e506-46c6-8034-b00481da9926";
        public const string PipeFitting = "7b2de53c-fd81-49a7-b391-335d2fc59f5e";
        public const string PlumbingFixture = "7fa929bb-ce2e-47a2-979e-2122bbd0083d";
        public const string MechanicalEquipment = "8a17ac75-1149-4e2b-94de-08875e084c61";
        public const string SpecialityEquipment = "fc496781-f3a5-419b-9350-f11daffa2999";
        public const string Sprinkler = "d777b9db-b1b5-4e50-82f7-68f2ead5505a";
        public const string Light = "a8169e36-3c9a-436c-8e3d-ae0015c6c265";
        public const string LightingDevice = "a8d9db25-8d93-49fa-a5b0-8c8b4ed5637c";
        public const string Site = "fdb5b43e-e1b4-4b4c-b57b-96b8d9df7364";
        public const string Slab = "9f360c44-b7e2-4246-9cc6-53752ce754e8";
        public const string Slab2 = "bad5299e-9e10-495a-99ae-45f64e78e395";

        // Files written beside a request and the legacy per-project settings store.
        public const string ZipFileExtension = ".gz";
        public const string JsonFileExtension = ".json";
        public const string DxfFileExtensionFor3DGeometry = ".dxf";
        /// <summary>
        /// A suffix that goes before the extension, so a base name gives name_2d.dxf here and
        /// name.dxf with the 3D extension. Both end in .dxf.
        /// </summary>
        public const string DxfFileExtensionFor2DGeometry = "_2d.dxf";
        public const string SettingsFileExtension = ".setting";
        public const string ProjectSettingsFileName = "ProjectSettings.json";
        /// <summary>
        /// A fixed GUID string; it must stay the same for settings written earlier to be found
        /// again.
        /// </summary>
        public const string SchemaGuid = "ae3e6f2e-c9e3-489d-a251-a3380968ec6b";
        public const string SchemaName = "SanoTagSettingsFolder";
        public const string ProjectFolderPath = "ProjectFolderPath";

        // Cloud arrangement: routes (appended to the ApiUrl setting) and form fields.
        public const string ArrangeBasic = "arrange/basic";
        public const string ArrangeTest = "arrange/test";
        /// <summary>
        /// Ends with a slash, so text appended to it forms the next path segment.
        /// </summary>
        public const string CheckRequestProgressStatus = "arrange/status/";
        public const string DxfRequestParameterKey = "dxf_file";
        public const string JsonRequestParameterKey = "json_file";
        public const string UserIdParameterKey = "user_id";
        public const string UserNameParameterKey = "user_name";
        public const string PluginNameParameterKey = "plugin_name";
        public const string ShopifyUsernameParameterKey = "shopify_username";
        public const string ValidUntilParameterKey = "valid_until";
        public const string SignatureParameterKey = "signature";
        public const string OriginalMessageParameterKey = "message";
        /// <summary>
        /// HH gives 24-hour time, while T and Z are written as literal characters. The value must
        /// therefore already be in UTC for the trailing Z to be accurate.
        /// </summary>
        public const string Timestamp_Format = "yyyy-MM-ddTHH:mm:ssZ";
        public const string TestUserId = "test-user";
        public const string N_A = "N/A";

        // Helper points the server places tags at; ids starting with the flag are kept.
        public const string AnnotationHelperPointFlag = "AHP";
        /// <summary>
        /// Neither helper id starts with the AHP flag.
        /// </summary>
        public const string HelperPointDefaultId = "HP0";
        public const string HelperPointDuctTagId = "HP1";

        // Messages of the cloud arrangement.
        public const string ElementSelectionPromptMessage = "Select the elements to annotate";
        public const string EmptyFileNameMessage = "The generated file name is empty.";
        public const string ExportDXFGeometryErrorMessage = "The view could not be exported to DXF.";
        public const string RollBackTransactionMessage = "Roll back the annotation changes";
        public const string DisableIsolateTransactionMessage = "Reset the temporary isolation";
        /// <summary>
        /// Ends with a colon and space so the error detail can be appended directly. The two
        /// service error messages below have the same text.
        /// </summary>
        public const string SubmitTaskFailedMessage = "The arrangement request could not be submitted: ";
        public const string ProcessCanceled = "The process was canceled.";
        public const string ServiceErrorOccurredMessage = "The arrangement service returned an error: ";
        public const string ResultFromServerIsEmpty = "The arrangement service returned no result.";
        public const string ResultFromServerHasAnError = "The arrangement service returned an error: ";
        /// <summary>
        /// Begins with a space so it can follow another message directly.
        /// </summary>
        public const string ResultStatusFromServer = " Status: ";
        public const string ResultFromServerTransactionMessage = "Arrange tags from the service result";

        // Update download.
        public const string FilterFiles = "Installer (*.exe)|*.exe";
        /// <summary>
        /// Ends with an underscore, so the text appended to it sits between this prefix and
        /// SetupFileType.
        /// </summary>
        public const string SetupFileName = "SmartAnnotationSetup_";
        public const string SetupFileType = ".exe";
        public const string ChangeLogFileDownloadName = "ChangeLog_";
        public const string ChangeLogFileType = ".txt";
    }
}
