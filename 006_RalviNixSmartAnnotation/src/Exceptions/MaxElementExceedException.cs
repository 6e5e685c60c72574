/*
 * Warning-level prompt exception for selecting more elements than allowed. Its caption comes from
 * the shared max-element resource.
 */
using System.Windows;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

public class MaxElementExceedException : PromptException
{
  /// <summary>
  /// The constructor takes the maximum first but swaps the order for formatting. For example, (50,
  /// 80) formats the message with 80 at index 0 and 50 at index 1.
  /// </summary>
  public MaxElementExceedException(int maxElement, int selectedElementsCount) : base(
    string.Format(Resources.MaxElementExceedExceptionMessage, selectedElementsCount, maxElement))
  {
  }

  public override string Caption => Resources.MaxElementExceedExceptionCaption;

  public override MessageBoxImage Level => MessageBoxImage.Warning;
}
