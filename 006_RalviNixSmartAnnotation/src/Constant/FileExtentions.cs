namespace RalviNix.SmartAnnotation.Constant
{
    public static class FileExtentions
    {
        /// <summary>
        /// Appended to a compressed file's name; GeneralMethods.CompressFile writes gzip under "&lt;file&gt;.gz".
        /// </summary>
        public const string zip = ".gz";
        public const string SanoJsonFile = ".json";
    }
}
