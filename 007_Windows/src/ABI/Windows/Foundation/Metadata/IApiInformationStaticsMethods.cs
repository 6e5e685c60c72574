// Written for 007: ABI.Windows.Foundation.Metadata.IApiInformationStaticsMethods is internal in the served SDK projection; each method calls IApiInformationStatics' native method (vtable slots 6-15).
namespace ABI.Windows.Foundation.Metadata
{
    using global::System;
    using global::WinRT;

    /// <summary>
    /// Every method follows one pattern. It pins its string arguments as HSTRING references for the
    /// call and invokes a slot of the object's native vtable through an unmanaged stdcall function
    /// pointer. It throws for a failing HRESULT, then reads the one-byte boolean result, where any
    /// nonzero byte counts as true.
    /// </summary>
    internal static unsafe class IApiInformationStaticsMethods
    {
        /// <summary>
        /// Slot 6 is the interface's first own method, because slots 0 to 5 belong to IUnknown and
        /// IInspectable.
        /// </summary>
        public static bool IsTypePresent(IObjectReference _obj, string typeName)
        {
            var ThisPtr = _obj.ThisPtr;
            // Pinnable together with the fixed block below keeps the string pinned while native
            // code reads it, so GetAbi is called only inside that block.
            MarshalString.Pinnable __typeName = new(typeName);
            byte __retval = default;
            fixed (void* ___typeName = __typeName)
            {
                // A failing HRESULT throws here, before __retval is read, so no partial answer
                // reaches the caller.
                ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<IntPtr, IntPtr, byte*, int>**)ThisPtr)[6](ThisPtr, MarshalString.GetAbi(ref __typeName), &__retval));
            }
            return __retval != 0;
        }

        /// <summary>
        /// Slot 7 shares TwoNames' native signature; the overload with inputParameterCount, slot 8,
        /// adds a uint argument and so keeps its own body.
        /// </summary>
        public static bool IsMethodPresent(IObjectReference _obj, string typeName, string methodName) => TwoNames(_obj, 7, typeName, methodName);

        public static bool IsMethodPresent(IObjectReference _obj, string typeName, string methodName, uint inputParameterCount)
        {
            var ThisPtr = _obj.ThisPtr;
            MarshalString.Pinnable __typeName = new(typeName);
            MarshalString.Pinnable __methodName = new(methodName);
            byte __retval = default;
            // Both strings are pinned in one fixed statement, so both HSTRING references stay
            // valid for the whole call.
            fixed (void* ___typeName = __typeName, ___methodName = __methodName)
            {
                ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<IntPtr, IntPtr, IntPtr, uint, byte*, int>**)ThisPtr)[8](ThisPtr, MarshalString.GetAbi(ref __typeName), MarshalString.GetAbi(ref __methodName), inputParameterCount, &__retval));
            }
            return __retval != 0;
        }

        public static bool IsEventPresent(IObjectReference _obj, string typeName, string eventName) => TwoNames(_obj, 9, typeName, eventName);

        public static bool IsPropertyPresent(IObjectReference _obj, string typeName, string propertyName) => TwoNames(_obj, 10, typeName, propertyName);

        public static bool IsReadOnlyPropertyPresent(IObjectReference _obj, string typeName, string propertyName) => TwoNames(_obj, 11, typeName, propertyName);

        public static bool IsWriteablePropertyPresent(IObjectReference _obj, string typeName, string propertyName) => TwoNames(_obj, 12, typeName, propertyName);

        public static bool IsEnumNamedValuePresent(IObjectReference _obj, string enumTypeName, string valueName) => TwoNames(_obj, 13, enumTypeName, valueName);

        /// <summary>
        /// Slot 14 takes the major version as a ushort between the HSTRING and the result pointer.
        /// </summary>
        public static bool IsApiContractPresent(IObjectReference _obj, string contractName, ushort majorVersion)
        {
            var ThisPtr = _obj.ThisPtr;
            MarshalString.Pinnable __contractName = new(contractName);
            byte __retval = default;
            fixed (void* ___contractName = __contractName)
            {
                ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<IntPtr, IntPtr, ushort, byte*, int>**)ThisPtr)[14](ThisPtr, MarshalString.GetAbi(ref __contractName), majorVersion, &__retval));
            }
            return __retval != 0;
        }

        /// <summary>
        /// Slot 15 adds the minor version as a second ushort, right after the major one.
        /// </summary>
        public static bool IsApiContractPresent(IObjectReference _obj, string contractName, ushort majorVersion, ushort minorVersion)
        {
            var ThisPtr = _obj.ThisPtr;
            MarshalString.Pinnable __contractName = new(contractName);
            byte __retval = default;
            fixed (void* ___contractName = __contractName)
            {
                ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<IntPtr, IntPtr, ushort, ushort, byte*, int>**)ThisPtr)[15](ThisPtr, MarshalString.GetAbi(ref __contractName), majorVersion, minorVersion, &__retval));
            }
            return __retval != 0;
        }

        // The (type name, member name) queries share one native signature and differ only in their slot.
        private static bool TwoNames(IObjectReference _obj, int slot, string typeName, string memberName)
        {
            var ThisPtr = _obj.ThisPtr;
            MarshalString.Pinnable __typeName = new(typeName);
            MarshalString.Pinnable __memberName = new(memberName);
            byte __retval = default;
            fixed (void* ___typeName = __typeName, ___memberName = __memberName)
            {
                // slot picks the vtable entry, so it must name a method of exactly this shape:
                // this pointer, two HSTRINGs and a byte out-pointer. In this class that means 7
                // and 9 to 13; for example, IsEventPresent passes 9.
                ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<IntPtr, IntPtr, IntPtr, byte*, int>**)ThisPtr)[slot](ThisPtr, MarshalString.GetAbi(ref __typeName), MarshalString.GetAbi(ref __memberName), &__retval));
            }
            return __retval != 0;
        }
    }
}
