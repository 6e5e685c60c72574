/*
 * Public exception for parameter creation errors that carries only a caller-supplied message.
 */
namespace RalviNix.SmartAnnotation.Exceptions;

public class CreateParameterException : System.Exception
{
  public CreateParameterException(string message) : base(message)
  {
  }
}
