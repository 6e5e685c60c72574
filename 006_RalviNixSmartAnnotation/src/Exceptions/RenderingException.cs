/*
 * Prompt exception for when rendering is unavailable, with fixed resource message and caption,
 * shown at Error level.
 */
using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

internal class RenderingException : PromptException
{
  public RenderingException():base(Resources.RenderingUnavailableErrorMessage)
  {
  }

  public override string Caption => Resources.RenderingUnavailableErrorCaption;

  public override MessageBoxImage Level => MessageBoxImage.Error;
}
