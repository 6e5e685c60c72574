/*
 * Base description of an element kind: a title, the category used for its tags, its own category
 * and its class.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class ElementModel
{
    public string Title { get; set; }

    public BuiltInCategory TagCategory { get; set; }

    public BuiltInCategory ElementCategory { get; set; }

    public ElementCategoryClass Class { get; set; }
}
