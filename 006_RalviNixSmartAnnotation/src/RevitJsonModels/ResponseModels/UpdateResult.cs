/*
 * Update check reply; update_info carries the next version, installer and changelog strings, with
 * the snake-case names used as they stand.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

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
