/*
 * Holds an update check's success flag and error message, plus nested version info.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class UpdateResult
    {
        public bool success { get; set; }
        public string errorMessage { get; set; }
        public UpdateInfo update_info { get; set; }
    }

    /// <summary>
    /// Gives the next version, installer and changelog as strings; update_info stays null when it
    /// is not set.
    /// </summary>
    public class UpdateInfo
    {
        public string next_version { get; set; }
        public string installer { get; set; }
        public string changelog { get; set; }
    }
}
