/*
 * Marshaling helpers for WwwFormUrlDecoderEntry objects. They marshal through the
 * IWwwFormUrlDecoderEntry interface with MarshalInterface, while release goes through
 * MarshalInspectable<object>. CreateMarshaler, GetAbi and FromManaged turn null into null or
 * IntPtr.Zero, and the array methods apply the single-object conversions to each element.
 */
namespace ABI.Windows.Foundation
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct WwwFormUrlDecoderEntry
    {
        /// <summary>
        /// Null yields a null marshaler, which GetAbi then maps to IntPtr.Zero.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.Foundation.WwwFormUrlDecoderEntry obj) => (obj is not null) ? global::WinRT.MarshalInterface<global::Windows.Foundation.IWwwFormUrlDecoderEntry>.CreateMarshaler(obj) : null;
        /// <summary>
        /// The IID comes from the helper type of IWwwFormUrlDecoderEntry, the same interface used
        /// as the generic argument.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.WwwFormUrlDecoderEntry obj) => global::WinRT.MarshalInterface<global::Windows.Foundation.IWwwFormUrlDecoderEntry>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.IWwwFormUrlDecoderEntry))));
        public static unsafe nint GetAbi(global::WinRT.IObjectReference value) => (value is not null) ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : global::System.IntPtr.Zero;
        public static unsafe global::Windows.Foundation.WwwFormUrlDecoderEntry FromAbi(nint thisPtr) => global::Windows.Foundation.WwwFormUrlDecoderEntry.FromAbi(thisPtr);
        /// <summary>
        /// Null returns IntPtr.Zero; otherwise the raw pointer is detached from the
        /// CreateMarshaler2 result.
        /// </summary>
        public static unsafe nint FromManaged(global::Windows.Foundation.WwwFormUrlDecoderEntry obj) => (obj is not null) ? CreateMarshaler2(obj).Detach() : global::System.IntPtr.Zero;
        public static unsafe global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoderEntry>.MarshalerArray CreateMarshalerArray(global::Windows.Foundation.WwwFormUrlDecoderEntry[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoderEntry>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));
        public static unsafe (int length, nint data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoderEntry>.GetAbiArray(box);
        /// <summary>
        /// Converts each native element back through FromAbi above.
        /// </summary>
        public static unsafe global::Windows.Foundation.WwwFormUrlDecoderEntry[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoderEntry>.FromAbiArray(box, FromAbi);
        public static unsafe (int length, nint data) FromManagedArray(global::Windows.Foundation.WwwFormUrlDecoderEntry[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoderEntry>.FromManagedArray(array, (o) => FromManaged(o));
        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value);
        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoderEntry>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoderEntry>.DisposeMarshalerArray(array);
        public static unsafe void DisposeAbi(nint abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);
        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
