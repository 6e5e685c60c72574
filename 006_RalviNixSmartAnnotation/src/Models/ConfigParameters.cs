using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// Keys of the add-in's .config that the arrangement window reads.
    /// </summary>
    public enum ConfigParameters
    {
        [Description("ProcessTimeout")] ProcessTimeout
    }
}
