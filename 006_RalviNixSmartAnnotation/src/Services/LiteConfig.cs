/*
 * Fixed in-memory configuration: SetConfig discards every value, and GetConfig answers four keys
 * with constant strings and any other key with null.
 */
using RalviNix.SmartAnnotation.Managers;
using System;

namespace RalviNix.SmartAnnotation.Services;

internal class LiteConfig : ISanoConfigurationService
{
    public void SetConfig(ConfigKey key, string value)
    { 
    }

    public string? GetConfig(ConfigKey key)
    {
        return key switch
        {
            ConfigKey.DeleteFilesAfterSending => true.ToString(),
            ConfigKey.ZipJsonFile => true.ToString(),
            ConfigKey.MaxElements => int.MaxValue.ToString(),
            ConfigKey.MaxAnnotations => int.MaxValue.ToString(),
            _ => null,
        };
    }

    /// <summary>
    /// Converts the string with Convert.ChangeType; for example, MaxElements as int gives
    /// int.MaxValue, DeleteFilesAfterSending as bool gives true, and a missing key or failed
    /// conversion gives default(T).
    /// </summary>
    public T? GetConfig<T>(ConfigKey key) where T : IConvertible
    {
        try
        {
            var value = GetConfig(key);
            if (value == null) return default(T);
            return (T)Convert.ChangeType(value, typeof(T));
        }
        catch
        {
            return default(T);
        }
    }
}
