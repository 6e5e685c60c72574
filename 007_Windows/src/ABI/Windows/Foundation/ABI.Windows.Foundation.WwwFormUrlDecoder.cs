/*
 * Marshaling helpers for WwwFormUrlDecoder runtime class objects. Marshalers are created through
 * MarshalInspectable with the IID of the helper type for IWwwFormUrlDecoderRuntimeClass.
 * CreateMarshaler, GetAbi and FromManaged turn null into null or IntPtr.Zero. The array methods
 * apply the single-object conversions to each element, and release goes through
 * MarshalInspectable<object>.
 */
namespace ABI.Windows.Foundation
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct WwwFormUrlDecoder
    {
        /// <summary>
        /// Uses the typed MarshalInspectable&lt;WwwFormUrlDecoder&gt; with an IUnknownVftbl
        /// argument, while CreateMarshaler2 uses MarshalInspectable&lt;object&gt;. Both request the
        /// same IID and pass true.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.Foundation.WwwFormUrlDecoder obj) => (obj is not null) ? global::WinRT.MarshalInspectable<global::Windows.Foundation.WwwFormUrlDecoder>.CreateMarshaler<global::WinRT.Interop.IUnknownVftbl>(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.IWwwFormUrlDecoderRuntimeClass))), true) : null;
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.WwwFormUrlDecoder obj) => global::WinRT.MarshalInspectable<object>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.IWwwFormUrlDecoderRuntimeClass))), true);
        public static unsafe nint GetAbi(global::WinRT.IObjectReference value) => (value is not null) ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : global::System.IntPtr.Zero;
        public static unsafe global::Windows.Foundation.WwwFormUrlDecoder FromAbi(nint thisPtr) => global::Windows.Foundation.WwwFormUrlDecoder.FromAbi(thisPtr);
        /// <summary>
        /// Null returns IntPtr.Zero without building a marshaler; otherwise the pointer is detached
        /// from the CreateMarshaler2 result.
        /// </summary>
        public static unsafe nint FromManaged(global::Windows.Foundation.WwwFormUrlDecoder obj) => (obj is not null) ? CreateMarshaler2(obj).Detach() : global::System.IntPtr.Zero;
        public static unsafe global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoder>.MarshalerArray CreateMarshalerArray(global::Windows.Foundation.WwwFormUrlDecoder[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoder>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));
        public static unsafe (int length, nint data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoder>.GetAbiArray(box);
        public static unsafe global::Windows.Foundation.WwwFormUrlDecoder[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoder>.FromAbiArray(box, FromAbi);
        /// <summary>
        /// Each element goes through FromManaged, so null elements become IntPtr.Zero.
        /// </summary>
        public static unsafe (int length, nint data) FromManagedArray(global::Windows.Foundation.WwwFormUrlDecoder[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoder>.FromManagedArray(array, (o) => FromManaged(o));
        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value);
        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoder>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.WwwFormUrlDecoder>.DisposeMarshalerArray(array);
        public static unsafe void DisposeAbi(nint abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);
        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
