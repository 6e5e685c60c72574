/*
 * Base exception tied to a request id. It passes an empty message to Exception and exposes a
 * virtual caption and message that subclasses override with resource text.
 */
using System;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

public class SmartArrangerException : Exception
{
  public string RequestId { get; }

  public virtual string ErrorMessage => Resources.UnexpectedErrorMessage;

  public virtual string Caption => Resources.UnexpectedErrorCaption;

  public SmartArrangerException(string requestId, Exception innerException) : base("", innerException)
  {
    RequestId = requestId;
  }
}
