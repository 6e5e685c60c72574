#pragma warning disable 0169     // The field 'xxx' is never used

#pragma warning disable 0414     // The field 'xxx' is assigned but its value is never used

#pragma warning disable 1591 // CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

#pragma warning disable 8669 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context

using WinRT;

namespace Windows.Foundation.Metadata
{
    /// <summary>
    /// Static entry point for asking the installed OS which runtime types, members and contracts
    /// exist.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 0x10000)]
    internal static class ApiInformation
    {
        /// <summary>
        /// Casts the activation factory to any interface the caller names.
        /// </summary>
        public static I As<I>() => _factory.AsInterface<I>();

        private static volatile IObjectReference ___objRef_global__Windows_Foundation_Metadata_IApiInformationStatics;

        /// <summary>
        /// Several threads may race here. CompareExchange keeps the first cast, so every query uses
        /// one shared reference.
        /// </summary>
        private static IObjectReference Make___objRef_global__Windows_Foundation_Metadata_IApiInformationStatics()
        {
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, (_factory._As(global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.Metadata.IApiInformationStatics))))), null);
            return ___objRef_global__Windows_Foundation_Metadata_IApiInformationStatics;
        }

        /// <summary>
        /// Built on first use rather than at type load.
        /// </summary>
        private static IObjectReference _objRef_global__Windows_Foundation_Metadata_IApiInformationStatics => ___objRef_global__Windows_Foundation_Metadata_IApiInformationStatics ?? Make___objRef_global__Windows_Foundation_Metadata_IApiInformationStatics();

        /// <summary>
        /// Creating this object does not call the OS. The native factory is reached only when a
        /// query first needs it.
        /// </summary>
        internal static global::WinRT.BaseActivationFactory _factory = new global::WinRT.BaseActivationFactory("Windows.Foundation.Metadata", "Windows.Foundation.Metadata.ApiInformation");

        /// <summary>Indicates whether a named type is present in the current runtime.</summary>
        /// <param name="typeName">A string containing the object's fully qualified type name.</param>
        /// <returns>True if the type is present, false otherwise.</returns>
        public static bool IsTypePresent(string typeName)
        {
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsTypePresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, typeName);
        }

        /// <summary>Indicates whether a named method is present in the current runtime.</summary>
        /// <param name="typeName">A string containing the type's fully qualified type name.</param>
        /// <param name="methodName">A string containing the method's name.</param>
        /// <returns>True if the method is present, false otherwise.</returns>
        public static bool IsMethodPresent(string typeName, string methodName)
        {
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsMethodPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, typeName, methodName);
        }

        /// <summary>Indicates whether a named method with a certain number of parameters is present in the current runtime.</summary>
        /// <param name="typeName">A string containing the type's fully qualified type name.</param>
        /// <param name="methodName">A string containing the method's name.</param>
        /// <param name="inputParameterCount">The method's input parameter count. If the method is overloaded, this must match the number of input parameters of the overload being queried for. Note that default or optional paramters are not special-cased, so a method that accepts either 1 or 2 parameters will only return True for whichever of those two overloads is recognized by the input parameter count.</param>
        /// <returns>True if the method is present, false otherwise.</returns>
        public static bool IsMethodPresent(string typeName, string methodName, uint inputParameterCount)
        {
            // The count must match the exact overload being checked, because optional parameters
            // are not counted.
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsMethodPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, typeName, methodName, inputParameterCount);
        }

        /// <summary>Indicates whether a named event is present in the current runtime.</summary>
        /// <param name="typeName">A string containing the type's fully qualified type name.</param>
        /// <param name="eventName">A string containing the event's name.</param>
        /// <returns>True if the event is present, false otherwise.</returns>
        public static bool IsEventPresent(string typeName, string eventName)
        {
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsEventPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, typeName, eventName);
        }

        /// <summary>Indicates whether a named property is present in the current runtime.</summary>
        /// <param name="typeName">A string containing the type's fully qualified type name.</param>
        /// <param name="propertyName">A string containing the property's name.</param>
        /// <returns>True if the property is present, false otherwise.</returns>
        /// <remarks>This is a convenience function that returns true if either <see cref="IsReadOnlyPropertyPresent" qualifyHint="true"/> or <see cref="IsWriteablePropertyPresent" qualifyHint="true"/> would return true. Use those more-specific functions if the readability of the specific property needs to be tested by code.</remarks>
        public static bool IsPropertyPresent(string typeName, string propertyName)
        {
            // True when the property is either readable or writable.
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsPropertyPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, typeName, propertyName);
        }

        /// <summary>Indicates whether a named property is present in the current runtime, and also readable.</summary>
        /// <param name="typeName">A string containing the type's fully qualified type name.</param>
        /// <param name="propertyName">A string containing the property's name.</param>
        /// <returns>True if the property is present and readable, false otherwise.</returns>
        public static bool IsReadOnlyPropertyPresent(string typeName, string propertyName)
        {
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsReadOnlyPropertyPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, typeName, propertyName);
        }

        /// <summary>Indicates whether a named property is present in the current runtime, and also writeable.</summary>
        /// <param name="typeName">A string containing the type's fully qualified type name.</param>
        /// <param name="propertyName">A string containing the property's name.</param>
        /// <returns>True if the property is present and writeable, false otherwise.</returns>
        public static bool IsWriteablePropertyPresent(string typeName, string propertyName)
        {
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsWriteablePropertyPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, typeName, propertyName);
        }

        /// <summary>Indicates whether a value is present in a named enum in the current runtime.</summary>
        /// <param name="enumTypeName">A string containing the enum's fully qualified type name.</param>
        /// <param name="valueName">A string containing the named value's name.</param>
        /// <returns>True if the named value exists in the enum, false otherwise.</returns>
        public static bool IsEnumNamedValuePresent(string enumTypeName, string valueName)
        {
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsEnumNamedValuePresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, enumTypeName, valueName);
        }

        /// <summary>Indicates whether a API contract with a certain major version is present on the system.</summary>
        /// <param name="contractName">A string containing the contract's fully qualified contract name.</param>
        /// <param name="majorVersion">The major version of the contract. To learn how to discover what contracts are present on this version of the system, see <see href="https://docs.microsoft.com/en-us/windows/uwp/extensions/querying-for-extension-contracts" qualifyHint="true">Querying for extension contracts</see>.</param>
        /// <returns>True if the value assigned to the <c>ContractVersionAttributeMajor</c> attribute on the assembly is greater than or equal to <c>majorVersion</c>, else false.</returns>
        /// <remarks>To learn how to discover what contracts are present on this version of the system, see <see href="https://docs.microsoft.com/en-us/windows/uwp/extensions/querying-for-extension-contracts" qualifyHint="true">Querying for extension contracts</see>.</remarks>
        public static bool IsApiContractPresent(string contractName, ushort majorVersion)
        {
            // Passing 5 is true when the installed contract's major version is 5 or higher.
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsApiContractPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, contractName, majorVersion);
        }

        /// <summary>Indicates whether a API contract with a certain major and minor version is present on the system.</summary>
        /// <param name="contractName">A string containing the contract's fully qualified contract name.</param>
        /// <param name="majorVersion">The major version of the contract. To learn how to discover what contracts are present on this version of the system, see <see href="https://docs.microsoft.com/en-us/windows/uwp/extensions/querying-for-extension-contracts" qualifyHint="true">Querying for extension contracts</see>.</param>
        /// <param name="minorVersion">The minor version of the contract.</param>
        /// <returns>True if the version assigned to the <c>ContractVersionAttributeMajor</c> and <c>ContractVersionAttributeMinor</c> attributes on the assembly is greater than or equal to the specified major and minor versions, else false.</returns>
        public static bool IsApiContractPresent(string contractName, ushort majorVersion, ushort minorVersion)
        {
            // Checks major and minor together: asking for 5.2 is true when 5.3 or 6.0 is installed
            // and false when 5.1 is installed.
            return global::ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods.IsApiContractPresent(_objRef_global__Windows_Foundation_Metadata_IApiInformationStatics, contractName, majorVersion, minorVersion);
        }
    }
}
