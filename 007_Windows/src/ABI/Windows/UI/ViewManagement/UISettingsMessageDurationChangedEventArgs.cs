/*
 * Converts UISettingsMessageDurationChangedEventArgs objects between their managed projection and
 * raw WinRT interface pointers, singly or in arrays, by delegating to the WinRT MarshalInspectable
 * and MarshalInterfaceHelper classes. The IID for every marshaler comes from the helper type of
 * IUISettingsMessageDurationChangedEventArgs. GetAbi reads and DisposeMarshaler releases what
 * CreateMarshaler returns. FromManaged returns a bare pointer of the kind DisposeAbi takes.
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
    /// A stateless set of static marshaling helpers, hidden from editor completion and never
    /// instantiated in this code.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct UISettingsMessageDurationChangedEventArgs
    {
        /// <summary>
        /// Returns null for a null object without an IID lookup. Otherwise it wraps the object as
        /// an IUnknown-based reference for the interface IID.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs obj) => (obj != null) ? global::WinRT.MarshalInspectable<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.CreateMarshaler<global::WinRT.Interop.IUnknownVftbl>(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.ViewManagement.IUISettingsMessageDurationChangedEventArgs)))) : null;

        /// <summary>
        /// Creates the value-type reference that FromManaged and CreateMarshalerArray use for each
        /// object, with the same interface IID as CreateMarshaler.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs obj) => global::WinRT.MarshalInspectable<object>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.UI.ViewManagement.IUISettingsMessageDurationChangedEventArgs))));

        /// <summary>
        /// Traced for null: CreateMarshaler(null) is null, and this returns IntPtr.Zero, so an
        /// absent argument crosses as a zero pointer.
        /// </summary>
        public static global::System.IntPtr GetAbi(global::WinRT.IObjectReference value) => value != null ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : global::System.IntPtr.Zero;

        /// <summary>
        /// Relies wholly on the projected class's own FromAbi to build the object from the pointer.
        /// </summary>
        public static global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs FromAbi(global::System.IntPtr thisPtr) => global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs.FromAbi(thisPtr);

        /// <summary>
        /// Detach moves the pointer out of the ObjectReferenceValue, leaving the caller holding the
        /// reference and responsible for releasing it. Null gives IntPtr.Zero.
        /// </summary>
        public static global::System.IntPtr FromManaged(global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs obj) => (obj != null) ? CreateMarshaler2(obj).Detach() : global::System.IntPtr.Zero;

        /// <summary>
        /// Each element gets a marshaler from CreateMarshaler2. The returned MarshalerArray is what
        /// DisposeMarshalerArray takes.
        /// </summary>
        public static global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.MarshalerArray CreateMarshalerArray(global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));

        public static (int length, global::System.IntPtr data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.GetAbiArray(box);

        /// <summary>
        /// Each entry is rebuilt by FromAbi, and so by the projected class's FromAbi.
        /// </summary>
        public static global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.FromAbiArray(box, FromAbi);

        /// <summary>
        /// Routes every element through FromManaged, so null entries become IntPtr.Zero and the
        /// others become detached pointers.
        /// </summary>
        public static (int length, global::System.IntPtr data) FromManagedArray(global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.FromManagedArray(array, (o) => FromManaged(o));

        public static void DisposeMarshaler(global::WinRT.IObjectReference value) { global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value); }

        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.DisposeMarshalerArray(array);

        public static void DisposeAbi(global::System.IntPtr abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);

        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
