/*
 * Writes a verbose structured log entry for one element being annotated. It records the element
 * id, type id, category name and a message under the fixed method name AnnotateElement; the
 * category name is null when the element has no category.
 */
using Autodesk.Revit.DB;
using Serilog;

namespace RalviNix.SmartAnnotation.Extensions;

internal static class AnnotationJobLogExtensions
{
    public static void LogAnnotationEvent
    (
        this ILogger logger,
        Element      element,
        string       message
    )
    {
        logger.Verbose
        (
            "#{MethodName}({ElementId}) of type {TypeId} of category {CategoryName} - {Message}",
            "AnnotateElement",
            element.Id.GetIDValue(),
            element.GetTypeId().GetIDValue(),
            element.Category?.Name,
            message
        );
    }
}
