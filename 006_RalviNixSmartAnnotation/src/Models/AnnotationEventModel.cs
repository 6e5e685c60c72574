/*
 * Holds one annotation event for one element, with its time serialized under the JSON name "@t".
 */
namespace RalviNix.SmartAnnotation.Models;

using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using Newtonsoft.Json;
using System;
using static OtherImportantFunctionalities.Utility.Elements;

internal class AnnotationEventModel
{
    
    public int ElementId { get; set; }
    public int TypeId { get; set; }
    public string CategoryName { get; set; }
    public string ElementTypeName { get; set; }
    public string Message { get; set; }

    [JsonProperty("@t")]
    public DateTime Time { get; set; }

    /// <summary>
    /// Writes time, element id, type id and message, comma-separated; category and type names are
    /// left out.
    /// </summary>
    public override string ToString()
    {
        return $"{Time},{ElementId},{TypeId},{Message}";
    }
}
