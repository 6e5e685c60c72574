/*
 * Declares an attribute that holds no data. Its only constructor takes no arguments and stores
 * nothing, so applying it records only that it was applied.
 */
#pragma warning disable 0169     // The field 'xxx' is never used

#pragma warning disable 0414     // The field 'xxx' is assigned but its value is never used

#pragma warning disable 1591 // CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

#pragma warning disable 8669 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context

namespace Windows.Foundation.Metadata
{
    /// <summary>
    /// AttributeUsage limits it to classes, once per class. A second application on the same class
    /// is a compile error.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 0x10000)]
    internal sealed class AllowForWebAttribute : global::System.Attribute
    {
        public AllowForWebAttribute()
        {
        }
    }
}
