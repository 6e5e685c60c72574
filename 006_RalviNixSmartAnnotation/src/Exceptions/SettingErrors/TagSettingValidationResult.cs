// Ignore Spelling: isvalid

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

/// <summary>
/// Immutable pair of a validity flag and an optional error. ValidResult builds a new instance, true
/// with a null error, on every access.
/// </summary>
public class TagSettingValidationResult
{
  public TagSettingValidationResult(bool isValid, ISettingError error)
  {
    Error = error;
    IsValid = isValid;
  }

  public bool IsValid { get; }
  public ISettingError Error { get; }

  public static TagSettingValidationResult ValidResult => new TagSettingValidationResult(true, null);
}
