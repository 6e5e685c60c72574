using System.ComponentModel;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    /// <summary>
    /// Names of the transactions the drawing helpers open.
    /// </summary>
    public enum TransName
    {
        [Description("Create temporary lines")]
        TempLineCreation,
    }

    internal static class TransNameExtensions
    {
        public static string GetDescription(this System.Enum name)
        {
            return name.GetEnumDescription();
        }
    }
}
