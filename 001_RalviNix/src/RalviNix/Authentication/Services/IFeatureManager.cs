/*
 * Answers whether a named feature is enabled and lists the active features.
 */
using System.Collections.Generic;

namespace RalviNix.Authentication.Services
{
    public interface IFeatureManager
    {
        bool IsEnabled(string feature);

        IEnumerable<string> ActiveFeatures { get; }
        
    }
}
