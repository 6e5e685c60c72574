/*
 * Wraps a native Windows Runtime object reference as a managed event-args class for
 * animation-setting changes. A native pointer comes in through FromAbi or the internal
 * constructor, which narrows it to the class's default interface and keeps it in _inner. Equality
 * and hashing both compare that native pointer. The two caches are created lazily, and only one
 * dictionary is ever stored in each field, even under races. The query-interface hook forwards
 * interface requests to the wrapped object, except for IInspectable.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using WinRT;

#pragma warning disable 0169 // The field 'xxx' is never used
#pragma warning disable 0649 // Field 'xxx' is never assigned to, and will always have its default value null
#pragma warning disable 0108 // new keyword hiding
#pragma warning disable 0114 // virtual/override

namespace Windows.UI.ViewManagement
{
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    [SupportedOSPlatform("Windows10.0.19041.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.UniversalApiContract), 0xA0000u)]
    internal sealed class UISettingsAnimationsEnabledChangedEventArgs : global::System.Runtime.InteropServices.ICustomQueryInterface,
        global::WinRT.IWinRTObject,
        global::System.Runtime.InteropServices.IDynamicInterfaceCastable,
        IEquatable<UISettingsAnimationsEnabledChangedEventArgs>
    {
        private IObjectReference _inner;
        private volatile ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> _queryInterfaceCache;
        private volatile ConcurrentDictionary<RuntimeTypeHandle, object> _additionalTypeData;
        /// <summary>
        /// When _inner is null this falls back to NativeObject, but that property also returns
        /// _inner, so both paths read the same reference.
        /// </summary>
        private IntPtr ThisPtr => _inner != null ? _inner.ThisPtr : ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr;
        private IObjectReference _objRef_global__Windows_UI_ViewManagement_IUISettingsAnimationsEnabledChangedEventArgs => _inner;
        private IUISettingsAnimationsEnabledChangedEventArgs _default => null;
        public static UISettingsAnimationsEnabledChangedEventArgs FromAbi (IntPtr thisPtr)
        {
            // A zero native pointer maps to a null managed wrapper, so callers get null instead of
            // a wrapper around nothing.
            if (thisPtr == IntPtr.Zero)
            {
                return null;
            }
            return global::WinRT.MarshalInspectable<UISettingsAnimationsEnabledChangedEventArgs>.FromAbi (thisPtr);
        }

        internal UISettingsAnimationsEnabledChangedEventArgs(global::WinRT.IObjectReference objRef) => _inner = objRef.As(global::WinRT.GuidGenerator.GetIID(typeof(IUISettingsAnimationsEnabledChangedEventArgs).GetHelperType()));
        /// <summary>
        /// Wrappers are equal when their native pointers match, so two separate managed instances
        /// around one native object compare equal. A null operand counts as IntPtr.Zero, so null ==
        /// null is true.
        /// </summary>
        public static bool operator == (UISettingsAnimationsEnabledChangedEventArgs x, UISettingsAnimationsEnabledChangedEventArgs y) => (x?.ThisPtr ?? IntPtr.Zero) == (y?.ThisPtr ?? IntPtr.Zero);
        public static bool operator != (UISettingsAnimationsEnabledChangedEventArgs x, UISettingsAnimationsEnabledChangedEventArgs y) => !(x == y);
        public bool Equals (UISettingsAnimationsEnabledChangedEventArgs other) => this == other;
        public override bool Equals(object obj) => obj is UISettingsAnimationsEnabledChangedEventArgs other && this == other;
        /// <summary>
        /// Hashes the same pointer that equality compares, which keeps Equals and GetHashCode
        /// consistent.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject { get; } = true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        /// <summary>
        /// CompareExchange stores the new dictionary only if the field is still null, and returns
        /// the old value. That value is null on success, so ?? then reads the field. A thread that
        /// loses the race gets the winner's dictionary, and its own allocation is dropped.
        /// </summary>
        private ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache() => global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new ConcurrentDictionary<RuntimeTypeHandle, IObjectReference>(), null) ?? _queryInterfaceCache;
        ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private ConcurrentDictionary<RuntimeTypeHandle, object> MakeAdditionalTypeData() => global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new ConcurrentDictionary<RuntimeTypeHandle, object>(), null) ?? _additionalTypeData;
        ConcurrentDictionary<RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
        /// <summary>
        /// Always false, so only the IInspectable comparison below can short-circuit the lookup.
        /// </summary>
        private bool IsOverridableInterface(Guid iid) => false;
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
        {
            ppv = IntPtr.Zero;
            // IInspectable requests return NotHandled so the runtime answers them itself. Any
            // other IID is tried on the native object: a negative HRESULT from TryAs gives
            // NotHandled, otherwise Handled with the pointer TryAs produced.
            return IsOverridableInterface(iid) || global::WinRT.InterfaceIIDs.IInspectable_IID == iid ? global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled : ((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) < 0 ? global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled : global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
        }
    }
}
