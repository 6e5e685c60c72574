using Autodesk.Revit.DB;

namespace SchematicLayout
{
    /// <summary>
    /// Built-in parameters read from fabrication parts.
    /// </summary>
    internal static class BuiltParameters
    {
        public const BuiltInParameter SERVICE_TYPE = BuiltInParameter.FABRICATION_PRODUCT_DATA_PRODUCT;
    }
}
