namespace RalviNix.SmartAnnotation.Constant
{
    /// <summary>
    /// Transaction names of the tag bounding box measurement.
    /// </summary>
    public static class TransactionNames
    {
        public static string TransactionName_CalculateTagsBoundingBox => "Calculate Tags Bounding Box";
        public static string TransactionName_CalculateTagsBoundingBox_StartWait => "Calculate Tags Bounding Box";
    }
}
