/*
 * Names a group of fabrication service buttons; only the titled constructor creates the Services
 * list, and the parameterless one leaves it null.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class FabricationGroupModel
{
    public FabricationGroupModel()
    {
    }

    public FabricationGroupModel(string title)
    {
        this.Title = title;
        this.Services = new List<FabricationServiceButtonModel>();
    }

    public string Title { get; set; }

    public IList<FabricationServiceButtonModel> Services { get; set; }
}
