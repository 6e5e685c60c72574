/*
 * Timeout variant of SmartArrangerException. It keeps the request id and inner exception but
 * overrides the caption and message with timeout-specific resource text.
 */
using System;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions;

class ServiceTimeoutException : SmartArrangerException
{
  public override string Caption => Resources.ServiceTimeoutExceptionCaption;
  public override string ErrorMessage => Resources.ServiceTimeoutExceptionMessage;

  public ServiceTimeoutException(string requestId, Exception innerException) : base(requestId,innerException)
  {
  }
}
