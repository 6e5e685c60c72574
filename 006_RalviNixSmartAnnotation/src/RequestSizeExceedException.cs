/*
 * Prompt exception shown as an error-level message box, with its message text and its caption both
 * taken from resource strings.
 */
using System.Windows;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation
{
    internal class RequestSizeExceedException : PromptException
    {
        public RequestSizeExceedException() : base(Resources.RequestSizeExceedExceptionMessage)
        {
        }

        public override string Caption => Resources.MaxElementExceedExceptionCaption;

        public override MessageBoxImage Level => MessageBoxImage.Error;
    }
}
