using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.Models
{
    public static class Language
    {
        /// <summary>
        /// The display text of a name the views show, from the add-in's resources.
        /// </summary>
        public static string GetFunctionNames(string key)
        {
            return Resources.ResourceManager.GetString(key, Resources.Culture);
        }
    }
}
