/*
 * Carries a JSON file name and its zipped counterpart, both init-only.
 */
namespace RalviNix.SmartAnnotation.Managers
{
    public class ExtractMetadataResult
    {
        public string JsonFileName { get; init; }
        public string JsonFileNameZipped { get; init; }
    }
}
