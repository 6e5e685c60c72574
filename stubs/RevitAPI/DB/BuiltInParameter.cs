// Stand-in for Revit's Autodesk.Revit.DB.BuiltInParameter: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_INSTANCE_COMMENTS = -1010106,
        SYMBOL_NAME_PARAM = -1002002,
        RBS_DUCT_FLOW_PARAM = -1114132,
        RBS_CALCULATED_SIZE = -1140240,
        FABRICATION_SERVICE_NAME = -1140128,
        FABRICATION_PRODUCT_DATA_PRODUCT = -1140960,
        FAMILY_CONTENT_PART_TYPE = -1114206,
        RBS_SYSTEM_NAME_PARAM = -1140325,
        RBS_SYSTEM_CLASSIFICATION_PARAM = -1140324,
    }
}
