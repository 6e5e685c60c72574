/*
 * Wraps a success flag and error message with an UpdateInfo holding the next version, installer
 * and changelog strings; update_info starts null.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class UpdateResult
    {
        public bool success { get; set; }
        public string errorMessage { get; set; }
        public UpdateInfo update_info { get; set; }
    }

    public class UpdateInfo
    {
        public string next_version { get; set; }
        public string installer { get; set; }

        public string changelog { get; set; }
    }


}
