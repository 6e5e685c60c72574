/*
 * Native-callable entry points that let native code call IApiInformationStatics on a managed
 * object. Each Do_Abi_ method runs the same steps. It clears the result byte, finds the managed
 * implementation from thisPtr with FindObject, converts string arguments with
 * MarshalString.FromAbi, calls the matching interface method and writes the bool back as 1 or 0.
 * Exceptions are stored with SetErrorInfo and turned into an HRESULT, because they must not cross
 * into native code; success returns 0. The numeric suffixes keep overloads apart, such as
 * IsMethodPresent_1 and _2.
 */
namespace ABI.Windows.Foundation.Metadata
{
    [global::System.Runtime.InteropServices.Guid("997439fe-f681-4a11-b416-c13a47e8ba36")]
    internal interface IApiInformationStatics : global::Windows.Foundation.Metadata.IApiInformationStatics
    {
        public static nint AbiToProjectionVftablePtr;
        /// <summary>
        /// UnmanagedCallersOnly with stdcall lets native code call this method directly through a
        /// function pointer, so no managed caller is involved.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsTypePresent_0(global::System.IntPtr thisPtr, global::System.IntPtr typeName, byte* result)
        {
            // The out byte is cleared before the call, so a caller that ignores a failing HRESULT
            // still reads false.
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                // Both the lookup and the string conversion are inside try, so a failure in either
                // is returned as an HRESULT. The bool is written as one byte because that is its
                // ABI form.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsTypePresent(global::WinRT.MarshalString.FromAbi(typeName));
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                // Returning here leaves *result at 0 from the earlier clear.
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsMethodPresent_1(global::System.IntPtr thisPtr, global::System.IntPtr typeName, global::System.IntPtr methodName, byte* result)
        {
            // Two-string overload of IsMethodPresent. Both names are converted before the call,
            // and either conversion failing is caught below.
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsMethodPresent(global::WinRT.MarshalString.FromAbi(typeName), global::WinRT.MarshalString.FromAbi(methodName));
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Three-argument overload that also receives inputParameterCount as a uint, which is
        /// passed unchanged to the managed overload.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsMethodPresent_2(global::System.IntPtr thisPtr, global::System.IntPtr typeName, global::System.IntPtr methodName, uint inputParameterCount, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                // Overload resolution picks the managed IsMethodPresent that takes the extra
                // count.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsMethodPresent(global::WinRT.MarshalString.FromAbi(typeName), global::WinRT.MarshalString.FromAbi(methodName), inputParameterCount);
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Same pattern as the others, for event names: typeName and eventName are converted and
        /// the bool comes back as 1 or 0.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsEventPresent_3(global::System.IntPtr thisPtr, global::System.IntPtr typeName, global::System.IntPtr eventName, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsEventPresent(global::WinRT.MarshalString.FromAbi(typeName), global::WinRT.MarshalString.FromAbi(eventName));
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Property check that does not look at access. The read-only and writeable variants below
        /// call their own interface methods with the same arguments.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsPropertyPresent_4(global::System.IntPtr thisPtr, global::System.IntPtr typeName, global::System.IntPtr propertyName, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsPropertyPresent(global::WinRT.MarshalString.FromAbi(typeName), global::WinRT.MarshalString.FromAbi(propertyName));
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Read-only variant of the property check. Only the called method differs from
        /// IsPropertyPresent.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsReadOnlyPropertyPresent_5(global::System.IntPtr thisPtr, global::System.IntPtr typeName, global::System.IntPtr propertyName, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsReadOnlyPropertyPresent(global::WinRT.MarshalString.FromAbi(typeName), global::WinRT.MarshalString.FromAbi(propertyName));
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Writeable variant of the property check. It uses the same string conversion and error
        /// path as its neighbours.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsWriteablePropertyPresent_6(global::System.IntPtr thisPtr, global::System.IntPtr typeName, global::System.IntPtr propertyName, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsWriteablePropertyPresent(global::WinRT.MarshalString.FromAbi(typeName), global::WinRT.MarshalString.FromAbi(propertyName));
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Takes the name of an enum type and the name of one of its values, both as ABI strings.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsEnumNamedValuePresent_7(global::System.IntPtr thisPtr, global::System.IntPtr enumTypeName, global::System.IntPtr valueName, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsEnumNamedValuePresent(global::WinRT.MarshalString.FromAbi(enumTypeName), global::WinRT.MarshalString.FromAbi(valueName));
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Contract check with only a major version. The ushort is passed through unchanged, with
        /// no conversion.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsApiContractPresent_8(global::System.IntPtr thisPtr, global::System.IntPtr contractName, ushort majorVersion, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsApiContractPresent(global::WinRT.MarshalString.FromAbi(contractName), majorVersion);
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// Overload that adds minorVersion. The managed three-argument IsApiContractPresent
        /// receives both versions unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_IsApiContractPresent_9(global::System.IntPtr thisPtr, global::System.IntPtr contractName, ushort majorVersion, ushort minorVersion, byte* result)
        {
            var __result = default(global::System.Boolean);
            *result = default;
            try
            {
                __result = global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Metadata.IApiInformationStatics>((global::System.IntPtr)thisPtr).IsApiContractPresent(global::WinRT.MarshalString.FromAbi(contractName), majorVersion, minorVersion);
                *result = (byte)(__result ? 1 : 0);
            }
            catch (global::System.Exception __exception__)
            {
                // Like every entry point here, the exception is recorded and turned into an
                // HRESULT, and *result stays 0.
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
    }
}
