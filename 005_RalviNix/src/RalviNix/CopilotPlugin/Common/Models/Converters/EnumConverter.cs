using Newtonsoft.Json.Converters;

namespace RalviNix.CopilotPlugin.Common.Models.Converters;

/// <summary>
/// Writes an enum as its name (or its EnumMember value) instead of Newtonsoft's numeric default.
/// </summary>
public class EnumConverter : StringEnumConverter
{
}
