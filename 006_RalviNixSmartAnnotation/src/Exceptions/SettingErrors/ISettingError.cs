/*
 * Setting errors expose a message, a tooltip and a level, and ErrorLevel orders Info=0, Warning=1,
 * Error=2.
 */
namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors
{
    public enum ErrorLevel
    {
        Info, Warning, Error
    }

    public interface ISettingError
    {
        string Message { get; }
        string Tooltip { get; }
        ErrorLevel Level { get; }
    }
}
