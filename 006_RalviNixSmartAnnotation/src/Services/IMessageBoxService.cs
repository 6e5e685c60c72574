/*
 * Show returns bool?, which allows null besides true and false.
 */
using RalviNix.SmartAnnotation.Exceptions.SettingErrors;

namespace RalviNix.SmartAnnotation.Services
{
    public interface IMessageBoxService
    {
        bool? Show(string message, string caption, string action, ErrorLevel level);
    }
}
