/*
 * Wraps a native event-args object for a change to the auto-hide scroll bars setting. There is no
 * public constructor: instances come from a native pointer through FromAbi or from an existing
 * reference through the internal constructor. The wrapper keeps one reference, _inner, narrowed to
 * the event-args interface. Equality, hashing and interface queries all go through that reference.
 * The two caches are built on first use and published with a compare-exchange, so concurrent
 * callers share one instance.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using WinRT;

namespace Windows.UI.ViewManagement
{
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.18362.0")]
    [Windows.Foundation.Metadata.ContractVersion(typeof(Windows.Foundation.UniversalApiContract), 524288u)]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    internal sealed class UISettingsAutoHideScrollBarsChangedEventArgs : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.IEquatable<UISettingsAutoHideScrollBarsChangedEventArgs>
    {
        /// <summary>
        /// Set only in the internal constructor; every other member reads it.
        /// </summary>
        private WinRT.IObjectReference _inner;

        /// <summary>
        /// Either branch yields _inner's pointer, since NativeObject returns _inner.
        /// </summary>
        private nint ThisPtr => _inner != null ? _inner.ThisPtr : ((IWinRTObject)this).NativeObject.ThisPtr;

        private IObjectReference _objRef_global__Windows_UI_ViewManagement_IUISettingsAutoHideScrollBarsChangedEventArgs => _inner;

        private IUISettingsAutoHideScrollBarsChangedEventArgs _default { get; }

        /// <summary>
        /// Returns null for a zero pointer; otherwise the interop marshaler builds or finds the
        /// wrapper.
        /// </summary>
        public static UISettingsAutoHideScrollBarsChangedEventArgs FromAbi(nint thisPtr) => thisPtr == (nint)0 ? null : global::WinRT.MarshalInspectable<global::Windows.UI.ViewManagement.UISettingsAutoHideScrollBarsChangedEventArgs>.FromAbi(thisPtr);

        /// <summary>
        /// Narrows objRef to the event-args interface, so ThisPtr is that interface's pointer.
        /// </summary>
        internal UISettingsAutoHideScrollBarsChangedEventArgs(WinRT.IObjectReference objRef) => _inner = objRef.As(GuidGenerator.GetIID(typeof(IUISettingsAutoHideScrollBarsChangedEventArgs).GetHelperType()));

        /// <summary>
        /// Compares native pointers with null treated as zero, so two wrappers over the same native
        /// interface are equal even when they are distinct managed objects.
        /// </summary>
        public static bool operator ==(UISettingsAutoHideScrollBarsChangedEventArgs x, UISettingsAutoHideScrollBarsChangedEventArgs y) => (((object)x) == null ? IntPtr.Zero : x.ThisPtr) == (((object)y) == null ? IntPtr.Zero : y.ThisPtr);

        public static bool operator !=(UISettingsAutoHideScrollBarsChangedEventArgs x, UISettingsAutoHideScrollBarsChangedEventArgs y) => !(x == y);

        public bool Equals(UISettingsAutoHideScrollBarsChangedEventArgs other) => this == other;

        public override bool Equals(object obj) => obj is UISettingsAutoHideScrollBarsChangedEventArgs that && this == that;

        /// <summary>
        /// Matches ==, which compares the same pointer.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool IWinRTObject.HasUnwrappableNativeObject => true;
        WinRT.IObjectReference IWinRTObject.NativeObject => _inner;

        private ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // When two threads race, the first dictionary stored wins and both return it.
            Interlocked.CompareExchange(ref _queryInterfaceCache, new(), null);
            return _queryInterfaceCache;
        }
        private volatile ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> _queryInterfaceCache;
        ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            Interlocked.CompareExchange(ref _additionalTypeData, new(), null);
            return _additionalTypeData;
        }
        private volatile ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        ConcurrentDictionary<global::System.RuntimeTypeHandle, object> IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Never claims an IID, so only IInspectable is excluded below.
        /// </summary>
        private bool IsOverridableInterface(in Guid iid) => false;

        CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
        {
            // Starts at zero so the early NotHandled path returns no pointer.
            ppv = (global::System.IntPtr)0;
            // IInspectable is left to the default interop handling.
            if (IsOverridableInterface(in iid) || WinRT.InterfaceIIDs.IInspectable_IID == iid)
                return CustomQueryInterfaceResult.NotHandled;
            // Other IIDs are queried on the native object; a non-negative result means ppv holds a
            // usable pointer.
            if (((IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
                return CustomQueryInterfaceResult.Handled;
            return CustomQueryInterfaceResult.NotHandled;
        }
    }
}
