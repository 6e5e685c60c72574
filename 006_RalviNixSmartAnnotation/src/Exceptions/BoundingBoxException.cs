/*
 * Serializable exception for bounding box problems, offering empty, message, and
 * message-plus-inner constructors along with a protected serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace RalviNix.SmartAnnotation.Exceptions;

[Serializable]
internal class BoundingBoxException : Exception
{
  public BoundingBoxException()
  {
  }

  public BoundingBoxException(string message) : base(message)
  {
  }

  public BoundingBoxException(string message, Exception inner) : base(message, inner)
  {
  }

  protected BoundingBoxException(SerializationInfo info, StreamingContext context)
  {
  }
}
