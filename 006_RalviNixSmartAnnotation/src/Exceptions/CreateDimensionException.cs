/*
 * Exception for dimension creation errors that carries only a message.
 */
using System;

namespace RalviNix.SmartAnnotation.Exceptions;

internal class CreateDimensionException : Exception
{
  public CreateDimensionException(string message) : base(message)
  {
  }
}
