// Ignore Spelling: Annotations

using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

/// <summary>
/// Prompt exception with a fixed resource message and caption, shown at Error level. Because it
/// derives from PromptException, it is also an OperationCanceledException.
/// </summary>
public class InsufficientResourcesException : PromptException
{
  public InsufficientResourcesException() : base(Resources.InsufficientResourcesErrorMessage)
  {
  }

  public override string Caption => Resources.InsufficientResourcesErrorCaption;

  public override MessageBoxImage Level => MessageBoxImage.Error;
}
