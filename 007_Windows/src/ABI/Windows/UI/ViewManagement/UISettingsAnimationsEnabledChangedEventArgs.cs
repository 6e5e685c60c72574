/*
 * Converts UISettingsAnimationsEnabledChangedEventArgs objects to and from raw WinRT interface
 * pointers, singly or in arrays, by delegating to the WinRT MarshalInspectable and
 * MarshalInterfaceHelper classes. Each marshaler uses the IID derived from the helper type of
 * IUISettingsAnimationsEnabledChangedEventArgs. GetAbi reads the IObjectReference that
 * CreateMarshaler returns, and DisposeMarshaler releases it. FromManaged returns a bare pointer of
 * the kind that DisposeAbi takes.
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
    /// A static-only marshaling surface hidden from editor completion. It holds no instance state,
    /// so it never needs to be constructed.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct UISettingsAnimationsEnabledChangedEventArgs
    {
        /// <summary>
        /// A null argument returns null without looking up an IID. Otherwise the object is wrapped
        /// as an IUnknown-based reference for the interface IID.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs obj) => (obj != null) ? global::WinRT.MarshalInspectable<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.CreateMarshaler<global::WinRT.Interop.IUnknownVftbl>(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.ViewManagement.IUISettingsAnimationsEnabledChangedEventArgs)))) : null;

        /// <summary>
        /// Builds the value-type reference that FromManaged and CreateMarshalerArray use for each
        /// object, with the same interface IID as CreateMarshaler.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs obj) => global::WinRT.MarshalInspectable<object>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.ViewManagement.IUISettingsAnimationsEnabledChangedEventArgs))));

        /// <summary>
        /// For null input, CreateMarshaler(null) gives null and this returns IntPtr.Zero, so a
        /// missing argument reaches native code as a zero pointer.
        /// </summary>
        public static global::System.IntPtr GetAbi(global::WinRT.IObjectReference value) => value != null ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : global::System.IntPtr.Zero;

        /// <summary>
        /// Defers entirely to the projected class's own FromAbi, so the rules for turning a pointer
        /// into an object live there.
        /// </summary>
        public static global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs FromAbi(global::System.IntPtr thisPtr) => global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs.FromAbi(thisPtr);

        /// <summary>
        /// Detach takes the pointer out of the ObjectReferenceValue, so the caller holds that
        /// reference and must release it. A null object gives IntPtr.Zero.
        /// </summary>
        public static global::System.IntPtr FromManaged(global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs obj) => (obj != null) ? CreateMarshaler2(obj).Detach() : global::System.IntPtr.Zero;

        /// <summary>
        /// Each element gets its own marshaler through CreateMarshaler2. The resulting
        /// MarshalerArray is the type that DisposeMarshalerArray takes.
        /// </summary>
        public static global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.MarshalerArray CreateMarshalerArray(global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));

        public static (int length, global::System.IntPtr data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.GetAbiArray(box);

        /// <summary>
        /// Rebuilds each entry by passing it to FromAbi, which in turn calls the projected class's
        /// FromAbi.
        /// </summary>
        public static global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.FromAbiArray(box, FromAbi);

        /// <summary>
        /// Each element goes through FromManaged, so a null entry becomes IntPtr.Zero and a
        /// non-null entry becomes a detached pointer.
        /// </summary>
        public static (int length, global::System.IntPtr data) FromManagedArray(global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.FromManagedArray(array, (o) => FromManaged(o));

        public static void DisposeMarshaler(global::WinRT.IObjectReference value) { global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value); }

        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsAnimationsEnabledChangedEventArgs>.DisposeMarshalerArray(array);

        public static void DisposeAbi(global::System.IntPtr abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);

        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
