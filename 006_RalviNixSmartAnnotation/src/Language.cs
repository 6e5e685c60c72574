namespace RalviNix.SmartAnnotation
{
    /// <summary>
    /// Texts of the user interface looked up by key in the add-in's resources.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// The text stored under the key for the current UI culture; the key itself when the
        /// resources have none.
        /// </summary>
        public static string GetFunctionNames(string key)
        {
            return Properties.Resources.ResourceManager.GetString(key, Properties.Resources.Culture) ?? key;
        }
    }
}
