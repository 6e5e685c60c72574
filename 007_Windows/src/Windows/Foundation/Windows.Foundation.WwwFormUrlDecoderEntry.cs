/*
 * Wraps a single native name/value entry behind a managed class. Instances come only from FromAbi
 * or the internal constructor, which queries an existing reference for the entry interface, so
 * managed code cannot create one from its own data. Name and Value read through _inner into native
 * code on every access, with nothing cached. Equality and hashing use the native pointer, and
 * interface queries other than IInspectable are forwarded to the native object.
 */
#pragma warning disable 0169     // The field 'xxx' is never used

#pragma warning disable 0414     // The field 'xxx' is assigned but its value is never used

#pragma warning disable 1591 // CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

#pragma warning disable 8669 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context

using System;
using WinRT;

namespace Windows.Foundation
{
    [global::WinRT.ProjectedRuntimeClass(nameof(_default))]
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::WinRT.ObjectReferenceWrapper(nameof(_inner))]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.UniversalApiContract), 0x10000)]
    internal sealed class WwwFormUrlDecoderEntry : global::Windows.Foundation.IWwwFormUrlDecoderEntry, global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.IEquatable<WwwFormUrlDecoderEntry>
    {
        /// <summary>
        /// Set once by the constructor; it is the only route to native code, and both property
        /// getters depend on it.
        /// </summary>
        private IObjectReference _inner = null;
        private IntPtr ThisPtr => _inner == null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private IObjectReference _objRef_global__Windows_Foundation_IWwwFormUrlDecoderEntry => _inner;
        private global::Windows.Foundation.IWwwFormUrlDecoderEntry _default => null;
        /// <summary>
        /// A zero pointer gives null. Any other pointer is marshaled by MarshalInspectable rather
        /// than by a constructor.
        /// </summary>
        public static global::Windows.Foundation.WwwFormUrlDecoderEntry FromAbi(global::System.IntPtr thisPtr)
        => (thisPtr == global::System.IntPtr.Zero) ? null : global::WinRT.MarshalInspectable<global::Windows.Foundation.WwwFormUrlDecoderEntry>.FromAbi(thisPtr);

        internal WwwFormUrlDecoderEntry(IObjectReference objRef)
        {
            // Keeps only the entry-interface view of the given reference; no ComWrappers
            // registration happens here.
            _inner = objRef.As(global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.IWwwFormUrlDecoderEntry))));
        }

        /// <summary>
        /// Compares by identity: two wrappers of one native pointer are equal even when they are
        /// different managed objects, and two nulls are equal through IntPtr.Zero.
        /// </summary>
        public static bool operator ==(global::Windows.Foundation.WwwFormUrlDecoderEntry x, global::Windows.Foundation.WwwFormUrlDecoderEntry y) => (x is null ? IntPtr.Zero : x.ThisPtr) == (y is null ? IntPtr.Zero : y.ThisPtr);
        public static bool operator !=(global::Windows.Foundation.WwwFormUrlDecoderEntry x, global::Windows.Foundation.WwwFormUrlDecoderEntry y) => !(x == y);
        public bool Equals(global::Windows.Foundation.WwwFormUrlDecoderEntry other) => this == other;
        public override bool Equals(object obj) => obj is WwwFormUrlDecoderEntry other && this == other;
        /// <summary>
        /// Uses the same ThisPtr that == compares, so equal entries hash alike.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Concurrent first calls may each build a dictionary, but only the one stored by
            // CompareExchange is returned to every caller.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();

        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Same lazy first-writer-wins pattern, for the per-type data dictionary.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// This explicit interface property and the public Name below call the same ABI getter, so
        /// both read the same native value.
        /// </summary>
        string global::Windows.Foundation.IWwwFormUrlDecoderEntry.Name
        {
            get => global::ABI.Windows.Foundation.IWwwFormUrlDecoderEntryMethods.get_Name(_objRef_global__Windows_Foundation_IWwwFormUrlDecoderEntry);
        }

        string global::Windows.Foundation.IWwwFormUrlDecoderEntry.Value
        {
            get => global::ABI.Windows.Foundation.IWwwFormUrlDecoderEntryMethods.get_Value(_objRef_global__Windows_Foundation_IWwwFormUrlDecoderEntry);
        }

        /// <summary>
        /// Each read is a fresh native call. A caller reading it repeatedly pays that cost every
        /// time.
        /// </summary>
        public string Name
        {
            get => global::ABI.Windows.Foundation.IWwwFormUrlDecoderEntryMethods.get_Name(_objRef_global__Windows_Foundation_IWwwFormUrlDecoderEntry);
        }

        /// <summary>
        /// Like Name, each read of Value crosses into native code through _inner.
        /// </summary>
        public string Value
        {
            get => global::ABI.Windows.Foundation.IWwwFormUrlDecoderEntryMethods.get_Value(_objRef_global__Windows_Foundation_IWwwFormUrlDecoderEntry);
        }

        private bool IsOverridableInterface(global::System.Guid iid)
        {
            // Always false, so only IInspectable is turned away before forwarding.
            return false;
        }

        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out IntPtr ppv)
        {
            // Zeroed first so that the early NotHandled return leaves ppv defined.
            ppv = IntPtr.Zero;
            // NotHandled for IInspectable lets the runtime answer that query itself.
            if (IsOverridableInterface(iid) || global::WinRT.InterfaceIIDs.IInspectable_IID == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            // A non-negative HRESULT from the native query means success, and ppv then carries the
            // interface pointer back to the caller.
            if(((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
    }
}
