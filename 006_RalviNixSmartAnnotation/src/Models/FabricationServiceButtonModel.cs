/*
 * Describes one fabrication service button: its title from the button's name, the category it
 * applies to, and dimension and condition lists that start empty. The parameterless constructor
 * leaves both lists null.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class FabricationServiceButtonModel
{
    public FabricationServiceButtonModel()
    {
    }

    public FabricationServiceButtonModel(FabricationServiceButton button, BuiltInCategory category)
    {
        Title = button.Name;
        Dimensions = new List<FabricationDimensionModel>();
        Conditions = new List<string>();
        Category = category;
    }

    public string Title { get; set; }

    public IList<FabricationDimensionModel> Dimensions { get; set; }

    public IList<string> Conditions { get; set; }

    public BuiltInCategory Category { get; set; }
}
