/*
 * Warning-level setting error for invalid element type selection. One resource message serves as
 * both the message and the tooltip.
 */
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

class TagInvalidElementTypeWarning : ISettingError
{
  public string Message => Resources.TagInvalidElementErrorMessage;

  public string Tooltip => Resources.TagInvalidElementErrorMessage;

  public ErrorLevel Level => ErrorLevel.Warning;
}
