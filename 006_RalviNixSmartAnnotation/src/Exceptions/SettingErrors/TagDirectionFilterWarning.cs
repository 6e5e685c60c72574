/*
 * Warning-level setting error for a direction filter with nothing selected, using its own message
 * and tooltip resources.
 */
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

class TagDirectionFilterWarning : ISettingError
{
  public string Message => Resources.TagDirectionFilterWarningMessage;
  public string Tooltip => Resources.TagDirectionFilterWarningTooltip;
  public ErrorLevel Level => ErrorLevel.Warning;
}
