#pragma warning disable 0169 // The field 'xxx' is never used
#pragma warning disable 0649 // Field 'xxx' is never assigned to, and will always have its default value
namespace ABI.Windows.UI
{
    /// <summary>
    /// EditorBrowsable Never keeps Colors out of IntelliSense listings.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct Colors
    {
        /// <summary>
        /// Null gives null; otherwise the marshaler is created for the IColors IID with
        /// IUnknownVftbl as the vtable type.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.UI.Colors obj) => obj is not null ? global::WinRT.MarshalInspectable<global::Windows.UI.Colors>.CreateMarshaler<global::WinRT.Interop.IUnknownVftbl>(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.IColors))), true) : null;
        /// <summary>
        /// Has no null check of its own; FromManaged checks for null before calling it.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.UI.Colors obj) => global::WinRT.MarshalInspectable<object>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.IColors))), true);
        public static global::System.IntPtr GetAbi(global::WinRT.IObjectReference value) => value is not null ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : default;
        public static global::Windows.UI.Colors FromAbi(global::System.IntPtr thisPtr) => global::Windows.UI.Colors.FromAbi(thisPtr);
        /// <summary>
        /// Null becomes a zero pointer. Otherwise the pointer is detached from the temporary
        /// marshaler value, so releasing it falls to the receiver, for example through DisposeAbi.
        /// </summary>
        public static global::System.IntPtr FromManaged(global::Windows.UI.Colors obj) => obj is not null ? CreateMarshaler2(obj).Detach() : default;
        /// <summary>
        /// Each array element is marshaled through CreateMarshaler2.
        /// </summary>
        public static global::WinRT.MarshalInterfaceHelper<global::Windows.UI.Colors>.MarshalerArray CreateMarshalerArray(global::Windows.UI.Colors[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.Colors>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));
        public static (int length, global::System.IntPtr data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.Colors>.GetAbiArray(box);
        public static global::Windows.UI.Colors[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.Colors>.FromAbiArray(box, FromAbi);
        /// <summary>
        /// Each array element is converted through FromManaged, so null elements become zero
        /// pointers.
        /// </summary>
        public static (int length, global::System.IntPtr data) FromManagedArray(global::Windows.UI.Colors[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.Colors>.FromManagedArray(array, (o) => FromManaged(o));
        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value);
        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.UI.Colors>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.Colors>.DisposeMarshalerArray(array);
        public static void DisposeAbi(global::System.IntPtr abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);
        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);

    }
    [global::System.Runtime.InteropServices.Guid("9B8C9326-4CA6-4CE5-8994-9EFF65CABDCC")]
    internal interface IColors : global::Windows.UI.IColors
    {
        unsafe static IColors() {
            // Vtable memory sized for IInspectable is allocated when the static constructor runs,
            // once per type. It is then filled with a copy of IInspectable's projection vtable, so
            // it exposes only IUnknown and IInspectable methods.
            AbiToProjectionVftablePtr = global::WinRT.ComWrappersSupport.AllocateVtableMemory(typeof(IColors), sizeof(global::WinRT.IInspectable.Vftbl));
            *((global::WinRT.IInspectable.Vftbl*)AbiToProjectionVftablePtr) = global::WinRT.IInspectable.Vftbl.AbiToProjectionVftable;
        }

        public static global::System.IntPtr AbiToProjectionVftablePtr;
    }
    internal static class Color
    {
        public static string GetGuidSignature()
        {
            // Holds four u1 fields, which are unsigned bytes in the WinRT signature grammar;
            // signatures like this go into the IIDs computed for generic types built over Color.
            return "struct(Windows.UI.Color;u1;u1;u1;u1)";
        }
    }
}
