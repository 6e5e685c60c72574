using System.Collections.Generic;

namespace ExportProperties
{
    /// <summary>
    /// Named values of an exported row.
    /// </summary>
    internal interface IPropertyBag : IDictionary<string, object>
    {
    }
}
