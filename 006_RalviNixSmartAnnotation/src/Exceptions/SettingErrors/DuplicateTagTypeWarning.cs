/*
 * Warning-level setting error for duplicate tag types. The same resource message serves as both
 * the message and the tooltip.
 */
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

class DuplicateTagTypeWarning : ISettingError
{
  public string Message => Resources.DuplicatedTagTypeWarningMessage;
  public string Tooltip => Resources.DuplicatedTagTypeWarningMessage;
  public ErrorLevel Level => ErrorLevel.Warning;
}
