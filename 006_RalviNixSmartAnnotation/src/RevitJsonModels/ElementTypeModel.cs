/*
 * Family and type names with a type id, which is an int here but a long in ElementJsonModel.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class ElementTypeModel
{
    public int TypeId { get; set; }
    public string FamilyName { get; set; }
    public string TypeName { get; set; }
}
