/*
 * Warning-level prompt exception for going over an annotation limit. It formats the selected count
 * and the maximum into the resource message.
 */
using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

class MaxAnnotaionsExceedException : PromptException
{
  /// <summary>
  /// The arguments keep the parameter order: countSelected fills format index 0 and Max fills index
  /// 1.
  /// </summary>
  public MaxAnnotaionsExceedException(int countSelected, int Max) : base(
    string.Format(Resources.MaxAnnotaionsExceedExceptionMessage, countSelected, Max))
  {
  }

  public override string Caption => Resources.MaxElementExceedExceptionCaption;

  public override MessageBoxImage Level => MessageBoxImage.Warning;
}
