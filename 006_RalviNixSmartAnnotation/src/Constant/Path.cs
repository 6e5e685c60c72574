using System;

namespace RalviNix.SmartAnnotation.Constant
{
    public static class Path
    {
        /// <summary>
        /// The add-in's working folder (generated request files, logs, endpoint list).
        /// </summary>
        public static string TempFolderPath => Helpers.Constants.TempFolderPath;

        /// <summary>
        /// Per-user settings: plug-in settings and one folder per project (named by the GUID stored in
        /// the project). Created on first read.
        /// </summary>
        public static string AppDataFolderPath
        {
            get
            {
                var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalviNix", Helpers.Constants.PulginName);
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Marker file in a project's settings folder holding the model path that owns the folder.
        /// </summary>
        public const string ModelPathFile = "ModelPath.txt";
    }
}
