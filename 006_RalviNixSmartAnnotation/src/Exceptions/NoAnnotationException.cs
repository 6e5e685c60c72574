/*
 * Prompt exception for runs that produce no annotations, with fixed resource text, shown at
 * Information level.
 */
using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

public class NoAnnotationException : PromptException
{
  public NoAnnotationException() : base(Resources.NoAnnotationExceptionMessage)
  {
  }

  public override string Caption => Resources.NoAnnotationExceptionCaption;

  public override MessageBoxImage Level => MessageBoxImage.Information;
}
