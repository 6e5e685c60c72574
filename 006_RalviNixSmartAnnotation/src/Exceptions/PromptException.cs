using System;
using System.Windows;

namespace RalviNix.SmartAnnotation.Exceptions;

/// <summary>
/// An exception with notification to end user
/// </summary>
public abstract class PromptException : OperationCanceledException
{
  public abstract string Caption { get; }

  public abstract MessageBoxImage Level { get; }

  protected PromptException(string message) : base(message)
  {
  }
}
