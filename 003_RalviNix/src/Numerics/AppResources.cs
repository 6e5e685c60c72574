/*
 * Loads UI images from a URI built by appending a name to a fixed prefix, and resolves a per-user
 * data folder named after the executing assembly, creating it on first use. Image loading catches
 * every exception and returns null, so callers must check the result for null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace Numerics
{
    internal class AppResources
    {
        public static BitmapSource LoadIcon(string name)
        {
            try
            {
                return CreateBitmapImage(name);
            }
            catch
            {
                return null;
            }
        }

        public static BitmapImage CreateBitmapImage(string name)
        {
            try
            {
                // A failure while building the URI or the image, such as a malformed absolute URI,
                // is caught below and becomes null.
                return new BitmapImage(new Uri(ea.CoordinateFormat.aX() + name, UriKind.Absolute));
            }
            catch
            {
                return null;
            }
        }

        public static string GetAppDataFolder()
        {
            string commonApplicationData = Environment.GetEnvironmentVariable(ea.CoordinateFormat.ax(), EnvironmentVariableTarget.User);

            if (string.IsNullOrEmpty(commonApplicationData))
                commonApplicationData =
                    Environment.GetEnvironmentVariable(ea.CoordinateFormat.aY(), EnvironmentVariableTarget.User);

            string saveFilePath = Path.Combine(commonApplicationData, Assembly.GetExecutingAssembly().GetName().Name);


            if (!Directory.Exists(saveFilePath))
                Directory.CreateDirectory(saveFilePath);
            return saveFilePath;
        }
    }
}
