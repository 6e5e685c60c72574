/*
 * Prompt exception for network failures, with fixed resource message and caption, shown at Error
 * level.
 */
using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

class NetworkErrorException : PromptException
{
  public NetworkErrorException() : base(Resources.NetworkErrorExceptionMessage)
  {
  }

  public override string Caption => Resources.NetworkErrorExceptionCaption;

  public override MessageBoxImage Level => MessageBoxImage.Error;
}
