/*
 * Pairs an exception with the element it concerns; a warning without an element uses
 * ElementId.InvalidElementId.
 */
namespace RalviNix.SmartAnnotation.Models;

using System;
using Autodesk.Revit.DB;

public class AnnotationWarning
{
    public AnnotationWarning(ElementId elementId, Exception exp)
    {
        this.ElementId = elementId;
        Exception = exp;
    }

    public AnnotationWarning(Exception exp): this(ElementId.InvalidElementId, exp)
    {
    }

    public Exception Exception { get; }

    public ElementId ElementId { get; }
}
