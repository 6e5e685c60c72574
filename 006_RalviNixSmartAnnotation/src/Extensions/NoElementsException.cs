/*
 * A prompt exception for the case with no elements, taking its message and caption from resources
 * and reporting at Information level.
 */
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Properties;
using System.Windows;

namespace RalviNix.SmartAnnotation.Extensions;

internal class NoElementsException : PromptException
{
    public NoElementsException() : base(Resources.NoElementsExceptionMessage)
    {
    }

    public override string Caption => Resources.NoElementsExceptionCaption;
    public override MessageBoxImage Level => MessageBoxImage.Information;
}
