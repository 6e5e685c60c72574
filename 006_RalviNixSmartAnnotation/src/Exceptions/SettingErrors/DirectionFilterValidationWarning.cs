/*
 * Warning-level setting error whose message and tooltip come from the duplicated-dimension-setting
 * resource strings.
 */
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

class DirectionFilterValidationWarning : ISettingError
{
  public string Message => Resources.DuplicatedDimensionSettingMessage;
  public string Tooltip => Resources.DuplicatedDimensionSettingCaption;
  public ErrorLevel Level => ErrorLevel.Warning;
}
