/*
 * Computes the log folder path on each read by joining the application data folder with the string
 * returned by ea.CoordinateFormat.V().
 */
namespace Numerics
{
    using System.IO;

    internal class LogConfiguration
    {
        public static string LogFolderPath
        {
            get
            {
                return Path.Combine(AppResources.GetAppDataFolder(), ea.CoordinateFormat.V());
            }
        }
    }
}
