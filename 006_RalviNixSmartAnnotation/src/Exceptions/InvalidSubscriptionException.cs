/*
 * Prompt exception that reports an invalid subscription using fixed resource text and caption, at
 * Warning level rather than Error.
 */
using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

internal class InvalidSubscriptionException : PromptException
{
  public InvalidSubscriptionException() : base(Resources.InvalidSubscriptionMessage)
  {
  }

  public override string Caption => Resources.InvalidSubscriptionCaption;

  public override MessageBoxImage Level => MessageBoxImage.Warning;
}
