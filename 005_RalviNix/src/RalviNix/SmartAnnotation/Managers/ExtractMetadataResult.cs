namespace RalviNix.SmartAnnotation.Managers
{
    public class ExtractMetadataResult
    {
        /// <summary>
        /// The full path on the hard drive of the JSON file that contains the metadata.
        /// </summary>
        public string JsonFileName { get; }

        /// <summary>
        /// The full path on the hard drive of the archive file containing the JSON file that contains the metadata.
        /// </summary>
        public string JsonFileNameZipped { get; }
    }
}
