/*
 * Converts UISettingsAutoHideScrollBarsChangedEventArgs objects to and from raw WinRT interface
 * pointers, one at a time or as arrays, by handing the work to the WinRT MarshalInspectable and
 * MarshalInterfaceHelper classes. Every marshaler targets the IID derived from the helper type of
 * IUISettingsAutoHideScrollBarsChangedEventArgs. CreateMarshaler yields the IObjectReference that
 * GetAbi reads and DisposeMarshaler releases. FromManaged yields a bare pointer of the kind
 * DisposeAbi accepts.
 */
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using WinRT;
using static ModernWpf.Interop.InteropUtilities;

#pragma warning disable CS0169
#pragma warning disable CS0649

namespace ABI.Windows.UI.ViewManagement
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.Specialized;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.InteropServices.WindowsRuntime;
    using global::System.Threading;
    using global::WinRT;
    using global::WinRT.Interop;
    /// <summary>
    /// Marshaling helpers hidden from editor completion. Every member is static and no field
    /// exists, so the struct is never instantiated here.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct UISettingsAutoHideScrollBarsChangedEventArgs
    {
        /// <summary>
        /// A null object returns null straight away. Otherwise the object is wrapped as an
        /// IUnknown-based reference for the interface IID.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs obj) => (obj != null) ? global::WinRT.MarshalInspectable<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.CreateMarshaler<global::WinRT.Interop.IUnknownVftbl>(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.ViewManagement.IUISettingsAutoHideScrollBarsChangedEventArgs)))) : null;

        /// <summary>
        /// Builds the value-type reference behind FromManaged and behind each element of
        /// CreateMarshalerArray, using the same interface IID as CreateMarshaler.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs obj) => global::WinRT.MarshalInspectable<object>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.ViewManagement.IUISettingsAutoHideScrollBarsChangedEventArgs))));

        /// <summary>
        /// For null, CreateMarshaler(null) gives null and this returns IntPtr.Zero, so no
        /// dereference happens and native code sees a zero pointer.
        /// </summary>
        public static global::System.IntPtr GetAbi(global::WinRT.IObjectReference value) => value != null ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : global::System.IntPtr.Zero;

        /// <summary>
        /// Delegates to the projected class's FromAbi, which owns the rules for turning a pointer
        /// into an object.
        /// </summary>
        public static global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs FromAbi(global::System.IntPtr thisPtr) => global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs.FromAbi(thisPtr);

        /// <summary>
        /// After Detach, the ObjectReferenceValue no longer owns the pointer, so releasing the
        /// returned reference falls to the receiver. Null maps to IntPtr.Zero.
        /// </summary>
        public static global::System.IntPtr FromManaged(global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs obj) => (obj != null) ? CreateMarshaler2(obj).Detach() : global::System.IntPtr.Zero;

        /// <summary>
        /// Builds one marshaler per element via CreateMarshaler2. DisposeMarshalerArray accepts the
        /// returned MarshalerArray.
        /// </summary>
        public static global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.MarshalerArray CreateMarshalerArray(global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));

        public static (int length, global::System.IntPtr data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.GetAbiArray(box);

        /// <summary>
        /// Passes FromAbi as the per-element converter, so each pointer is rebuilt by the projected
        /// class's FromAbi.
        /// </summary>
        public static global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.FromAbiArray(box, FromAbi);

        /// <summary>
        /// Converts each element through FromManaged: a null entry becomes IntPtr.Zero, and any
        /// other entry becomes a detached pointer.
        /// </summary>
        public static (int length, global::System.IntPtr data) FromManagedArray(global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.FromManagedArray(array, (o) => FromManaged(o));

        public static void DisposeMarshaler(global::WinRT.IObjectReference value) { global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value); }

        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.DisposeMarshalerArray(array);

        public static void DisposeAbi(global::System.IntPtr abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);

        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
