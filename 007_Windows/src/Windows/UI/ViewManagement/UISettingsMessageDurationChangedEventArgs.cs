/*
 * Wraps a native event-args object for a change to the message duration setting. It is built only
 * from native pointers through FromAbi or from an existing reference through the internal
 * constructor. A single reference, _inner, narrowed to the event-args interface, backs identity
 * and interface queries. Two wrappers are equal when they share a native pointer. Caches used by
 * interop are created lazily, and a compare-exchange ensures that concurrent first use settles on
 * one dictionary.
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
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.19041.0")]
    [Windows.Foundation.Metadata.ContractVersion(typeof(Windows.Foundation.UniversalApiContract), 655360u)]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    internal sealed class UISettingsMessageDurationChangedEventArgs : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.IEquatable<UISettingsMessageDurationChangedEventArgs>
    {
        /// <summary>
        /// Assigned once by the internal constructor and read by ThisPtr, NativeObject and
        /// GetInterface.
        /// </summary>
        private WinRT.IObjectReference _inner;

        /// <summary>
        /// Both branches read _inner, because NativeObject returns it.
        /// </summary>
        private nint ThisPtr => _inner != null ? _inner.ThisPtr : ((IWinRTObject)this).NativeObject.ThisPtr;

        private IObjectReference _objRef_global__Windows_UI_ViewManagement_IUISettingsMessageDurationChangedEventArgs => _inner;

        private IUISettingsMessageDurationChangedEventArgs _default { get; }

        /// <summary>
        /// A zero pointer gives null; any other pointer is handed to the interop marshaler to
        /// obtain a wrapper.
        /// </summary>
        public static UISettingsMessageDurationChangedEventArgs FromAbi(nint thisPtr) => thisPtr == (nint)0 ? null : global::WinRT.MarshalInspectable<global::Windows.UI.ViewManagement.UISettingsMessageDurationChangedEventArgs>.FromAbi(thisPtr);

        /// <summary>
        /// The As call ensures the stored reference is the event-args interface rather than
        /// whatever interface objRef held.
        /// </summary>
        internal UISettingsMessageDurationChangedEventArgs(WinRT.IObjectReference objRef) => _inner = objRef.As(GuidGenerator.GetIID(typeof(IUISettingsMessageDurationChangedEventArgs).GetHelperType()));

        /// <summary>
        /// Null operands stand for IntPtr.Zero, so null equals null and distinct managed wrappers
        /// over one native pointer are equal.
        /// </summary>
        public static bool operator ==(UISettingsMessageDurationChangedEventArgs x, UISettingsMessageDurationChangedEventArgs y) => (((object)x) == null ? IntPtr.Zero : x.ThisPtr) == (((object)y) == null ? IntPtr.Zero : y.ThisPtr);

        public static bool operator !=(UISettingsMessageDurationChangedEventArgs x, UISettingsMessageDurationChangedEventArgs y) => !(x == y);

        public bool Equals(UISettingsMessageDurationChangedEventArgs other) => this == other;

        public override bool Equals(object obj) => obj is UISettingsMessageDurationChangedEventArgs that && this == that;

        /// <summary>
        /// Uses the pointer that == compares, keeping hashing consistent with equality.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool IWinRTObject.HasUnwrappableNativeObject => true;
        WinRT.IObjectReference IWinRTObject.NativeObject => _inner;

        private ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // A losing thread's new dictionary is discarded and the stored one is returned.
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
        /// Constant false, so no IID is reserved for managed handling.
        /// </summary>
        private bool IsOverridableInterface(in Guid iid) => false;

        CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
        {
            // Cleared first so returning NotHandled early leaves ppv zero.
            ppv = (global::System.IntPtr)0;
            // IInspectable falls through to the default interop implementation.
            if (IsOverridableInterface(in iid) || WinRT.InterfaceIIDs.IInspectable_IID == iid)
                return CustomQueryInterfaceResult.NotHandled;
            // Forwards the query to the native object; success, a non-negative HRESULT, returns
            // Handled with the interface in ppv.
            if (((IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
                return CustomQueryInterfaceResult.Handled;
            return CustomQueryInterfaceResult.NotHandled;
        }
    }
}
