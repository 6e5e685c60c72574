/*
 * Links an integer type id to a family name and a type name.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ElementTypeModel
    {
        public int TypeId { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
    }
}
