/*
 * Holds one nullable flag, so an unset value stays distinct from false.
 */
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.Models
{
    public class PluginSettingModel
    {
        public bool? AutoUpdateFabricationParameter { get; set; }
    }
}
