/*
 * Names a type by id, family name and type name; JsonModel keeps a list of these as types to
 * ignore.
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
