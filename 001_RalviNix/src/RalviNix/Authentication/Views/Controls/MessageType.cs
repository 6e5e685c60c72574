
/*
 * Classifies a message as none, info, warning or error.
 */
namespace RalviNix.Authentication.Views.Controls
{
    public enum MessageType
    {
        None,
        Info,
        Warning,
        Error
    }
}
