/*
 * Warning-level setting error for a tag type that does not exist, with its own message and tooltip
 * resources.
 */
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors
{
  class TagTypeNotExistsWarning : ISettingError
  {
    public string Message => Resources.TagTypeNotExistsWarningMessage;
    public string Tooltip => Resources.TagTypeNotExistsWarningToolTip;
    public ErrorLevel Level => ErrorLevel.Warning;
  }
}
