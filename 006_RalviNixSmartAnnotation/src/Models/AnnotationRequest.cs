/*
 * Describes an annotation job by document name, view name and job source for JSON exchange; the
 * JSON file path is kept out of serialization.
 */
using RalviNix.SmartAnnotation.Managers;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using RalviNix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using ILogger = Serilog.ILogger;

namespace RalviNix.SmartAnnotation.Models;

public class AnnotationRequest
{
    [JsonIgnore]
    public string JsonFile { get; set; }
    public string DocumentName { get; set; }
    public string ViewName { get; set; }
    /// <summary>
    /// The job source is written as its enum name rather than its number.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public ArrangementJobSource JobSource { get; set; }
}
