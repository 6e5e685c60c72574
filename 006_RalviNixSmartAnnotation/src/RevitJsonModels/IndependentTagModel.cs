/*
 * Tag record with its text, a point list and the parent element model; ElementId is an int, and
 * AllPoints starts null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class IndependentTagModel
{
    public int ElementId { get; set; }
    public string UniqueId { get; set; }
    public string TagText { get; set; }
    public List<XYZModel> AllPoints { get; set; }
    public ElementJsonModel Parent { get; set; }
}
