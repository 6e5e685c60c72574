/*
 * Seven keys, ApiUrl=0 through MaxAnnotations=6, that index the string values of
 * ISanoConfigurationService.
 */
namespace RalviNix.SmartAnnotation.Services
{
    public enum ConfigKey
    {
        ApiUrl,
        DeleteFilesAfterSending,
        ZipJsonFile,
        MaxElements,
        AsyncApiCall,
        BackendVersion,
        MaxAnnotations,
    }
}
