/*
 * Prompt exception for an unsuitable active view, with fixed resource message and caption, shown
 * at Warning level.
 */
using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

internal class InvalidViewException : PromptException
{
  public InvalidViewException() : base(Resources.InvalidViewErrorMessage)
  {
  }

  public override string Caption => Resources.InvalidViewErrorCaption;

  public override MessageBoxImage Level => MessageBoxImage.Warning;
}
