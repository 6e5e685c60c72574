/*
 * Values are strings keyed by ConfigKey; the generic GetConfig returns a value as an IConvertible
 * type T.
 */
namespace RalviNix.SmartAnnotation.Services
{
    public interface ISanoConfigurationService
    {
        void SetConfig(ConfigKey key, string value);

        string GetConfig(ConfigKey key);

        T GetConfig<T>(ConfigKey key) where T : System.IConvertible;
    }
}
