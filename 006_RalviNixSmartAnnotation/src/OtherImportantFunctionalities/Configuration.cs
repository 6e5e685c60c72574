/*
 * Reads add-in settings by opening the configuration file tied to the executing assembly's
 * location on every call. It looks up the appSettings entry named exactly like the ConfigKey
 * member, and the generic overload converts that raw text to the requested type.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility
{
    /// <summary>
    /// Reads the add-in's settings from the .config file beside its assembly
    /// (RalviNix.SmartAnnotation.dll.config).
    /// </summary>
    public static class Configuration
    {
        public const string OfflineTestMode = "OfflineTestMode";
        public const string MaxWaitTimeInSec = "MaxWaitTimeInSec";
        public const string TimeOutHttpClientInSec = "TimeOutHttpClientInSec";

        public enum ConfigKey
        {
            ApiUrl,
            MaxElements,
            DeleteFilesAfterSending,
            ZipDxfFile,
            ZipJsonFile,
            GenerateDxfFile,
            ExportGeometry,
            UpdateInterval,
        }

        public static string GetConfig(ConfigKey key)
        {
            var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            // A key missing from appSettings gives null instead of throwing, because of the
            // null-conditional on the absent entry.
            return config.AppSettings.Settings[key.ToString()]?.Value;
        }

        public static T GetConfig<T>(ConfigKey key) where T : IConvertible
        {
            // Invariant culture makes "1.5" read as one and a half on any machine locale. When the
            // key is missing, a string target gets null, but a value type such as int makes
            // Convert.ChangeType throw.
            return (T)Convert.ChangeType(GetConfig(key), typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
