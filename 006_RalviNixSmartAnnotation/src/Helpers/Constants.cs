using System;
using System.IO;

namespace RalviNix.SmartAnnotation.Helpers
{
    public static class Constants
    {
        public const string SettingFileFormat = "Config File (*.config)|*.config";
        public const string PulginName = "sano";
        /// <summary>
        /// Every read creates the folder if it is missing. USERPROFILE and HOMEPATH are read from
        /// user-level variables. If both are empty, Path.Combine throws on null.
        /// </summary>
        public static string TempFolderPath
        {
            get
            {
                var variable = Environment.GetEnvironmentVariable("USERPROFILE", EnvironmentVariableTarget.User);
                if (string.IsNullOrEmpty(variable))
                    variable = Environment.GetEnvironmentVariable("HOMEPATH", EnvironmentVariableTarget.User);
                var path = Path.Combine(variable, "RalviNix\\sano");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// Only the parent folder is created here; the Logs folder itself is not.
        /// </summary>
        public static string LogFolderPath => Path.Combine(TempFolderPath, "Logs");
    }
}
