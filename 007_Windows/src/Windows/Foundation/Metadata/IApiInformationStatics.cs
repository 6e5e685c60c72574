// Declares Windows.Foundation.Metadata.IApiInformationStatics, internal in the served SDK projection: the members the ABI entry points call.
namespace Windows.Foundation.Metadata
{
    /// <summary>
    /// Member order matches the slots the ABI methods call. IsTypePresent uses 6 and the two
    /// IsMethodPresent overloads use 7 and 8. The event, property and enum queries use 9 to 13, and
    /// the two IsApiContractPresent overloads use 14 and 15.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.Runtime.InteropServices.Guid("997439fe-f681-4a11-b416-c13a47e8ba36")]
    internal interface IApiInformationStatics
    {
        bool IsTypePresent(string typeName);
        bool IsMethodPresent(string typeName, string methodName);
        bool IsMethodPresent(string typeName, string methodName, uint inputParameterCount);
        bool IsEventPresent(string typeName, string eventName);
        bool IsPropertyPresent(string typeName, string propertyName);
        bool IsReadOnlyPropertyPresent(string typeName, string propertyName);
        bool IsWriteablePropertyPresent(string typeName, string propertyName);
        bool IsEnumNamedValuePresent(string enumTypeName, string valueName);
        /// <summary>
        /// The ushort versions travel unchanged to slots 14 and 15.
        /// </summary>
        bool IsApiContractPresent(string contractName, ushort majorVersion);
        bool IsApiContractPresent(string contractName, ushort majorVersion, ushort minorVersion);
    }
}
