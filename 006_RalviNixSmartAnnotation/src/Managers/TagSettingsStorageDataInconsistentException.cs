using System;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// The tag settings stored in a model could not be read back.
    /// </summary>
    public class TagSettingsStorageDataInconsistentException : Exception
    {
        /// <summary>
        /// The first storage format was a bare JSON list of tag positions; the current one is an
        /// object.
        /// </summary>
        public const string OldDataPartNotToBeSerialized = "[";

        public const string DeserializeSettings = "The tag settings stored in the model could not be read; the default settings are used.";

        public TagSettingsStorageDataInconsistentException() : base(DeserializeSettings)
        {
        }
    }
}
