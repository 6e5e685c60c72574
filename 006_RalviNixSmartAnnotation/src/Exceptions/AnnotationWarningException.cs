// Ignore Spelling: Annotations

using System.Collections.Generic;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Exceptions;

/// <summary>
/// Exception that hands a list of annotation warnings to whoever catches it. The list is kept as
/// passed in, and no base message is set.
/// </summary>
internal class AnnotationWarningException : System.Exception
{
  public IList<AnnotationWarning> AnnotationWarnings { get; }

  public AnnotationWarningException(IList<AnnotationWarning> annotationWarnings)
  {
    AnnotationWarnings = annotationWarnings;
  }
}
