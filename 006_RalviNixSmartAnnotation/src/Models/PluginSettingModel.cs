/*
 * Holds a nullable option for updating fabrication parameters automatically, where null is kept
 * apart from false.
 */
namespace RalviNix.SmartAnnotation.Models;

public class PluginSettingModel
{
    public bool? AutoUpdateFabricationParameter { get; set; }
}
