/*
 * Wraps a native Windows Runtime deferral object in a managed class. The public constructor asks a
 * shared activation factory to create the native object around a completion handler, then stores
 * the result as an object reference in _inner and registers this wrapper for that pointer.
 * Complete and Dispose forward to the native object. Dispose goes through an IDisposable wrapper
 * that is built on first use. Equality and hashing compare native pointers, not managed
 * references. Each lazily built member is published with a compare-exchange, so concurrent first
 * use ends with one shared instance.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using WinRT;

namespace Windows.Foundation
{
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [Windows.Foundation.Metadata.ContractVersion(typeof(Windows.Foundation.FoundationContract), 65536u)]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    internal sealed partial class Deferral : global::System.IDisposable, global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.IEquatable<Deferral>
    {
        /// <summary>
        /// Holds the native reference narrowed to the deferral interface; either constructor sets
        /// it, and ThisPtr, NativeObject, Complete and the IDisposable wrapper all read it.
        /// </summary>
        private WinRT.IObjectReference _inner;

        /// <summary>
        /// Volatile so a thread that sees a non-null value also sees a fully constructed wrapper.
        /// </summary>
        private volatile global::System.IDisposable _lazy_global__System_IDisposable;

        /// <summary>
        /// Both branches read _inner, because NativeObject returns that same field.
        /// </summary>
        private nint ThisPtr => _inner != null ? _inner.ThisPtr : ((IWinRTObject)this).NativeObject.ThisPtr;

        private global::System.IDisposable Make__lazy_global__System_IDisposable()
        {
            // If two threads race, only the first wrapper is stored; the other is dropped and both
            // callers return the stored one.
            Interlocked.CompareExchange(ref _lazy_global__System_IDisposable, ((global::System.IDisposable)(object)new global::WinRT.SingleInterfaceOptimizedObject(typeof(global::System.IDisposable), _inner ?? ((global::WinRT.IWinRTObject)this).NativeObject)), null);
            return _lazy_global__System_IDisposable;
        }

        private IObjectReference _objRef_global__Windows_Foundation_IDeferral => _inner;

        private IDeferral _default { get; }

        public Deferral(global::Windows.Foundation.DeferralCompletedHandler handler)
        {
            nint ptr = _IDeferralFactory.Instance.Create(handler);
            try
            {
                // The finally releases the factory's pointer even if wrapping throws, so the
                // reference kept in _inner is the one that outlives this constructor.
                _inner = ComWrappersSupport.GetObjectReferenceForInterface(ptr);
            }
            finally
            {
                MarshalInspectable<object>.DisposeAbi(ptr);
            }
            // Registration reads ThisPtr, so it must come after _inner is assigned.
            ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer maps to null instead of a wrapper around nothing.
        /// </summary>
        public static Deferral FromAbi(nint thisPtr) => thisPtr == (nint)0 ? null : global::WinRT.MarshalInspectable<global::Windows.Foundation.Deferral>.FromAbi(thisPtr);

        /// <summary>
        /// Queries objRef for the deferral interface, so _inner points at that interface whatever
        /// interface objRef started as.
        /// </summary>
        internal Deferral(WinRT.IObjectReference objRef) => _inner = objRef.As(GuidGenerator.GetIID(typeof(IDeferral).GetHelperType()));

        /// <summary>
        /// A null operand counts as IntPtr.Zero, so two nulls are equal. For example, a wrapper
        /// from FromAbi and one from the constructor over the same native pointer compare equal.
        /// </summary>
        public static bool operator ==(Deferral x, Deferral y) => (((object)x) == null ? IntPtr.Zero : x.ThisPtr) == (((object)y) == null ? IntPtr.Zero : y.ThisPtr);

        public static bool operator !=(Deferral x, Deferral y) => !(x == y);

        public bool Equals(Deferral other) => this == other;

        public override bool Equals(object obj) => obj is Deferral that && this == that;

        /// <summary>
        /// Hashes the same pointer that == compares, so equal wrappers give equal hashes.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool IWinRTObject.HasUnwrappableNativeObject => true;
        WinRT.IObjectReference IWinRTObject.NativeObject => _inner;

        private ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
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

        internal sealed partial class _IDeferralFactory : global::WinRT.IWinRTObject, IDynamicInterfaceCastable
        {
            private global::WinRT.IObjectReference _obj;
            private nint ThisPtr => _obj.ThisPtr;
            public _IDeferralFactory()
            {
                // Resolves the activation factory for Deferral and narrows it to the factory
                // interface.
                _obj = global::WinRT.ActivationFactory<Deferral>.As(GuidGenerator.GetIID(typeof(IDeferralFactory).GetHelperType()));
            }

            /// <summary>
            /// Initialized once, on first access to Instance, which the first Deferral constructor
            /// call makes.
            /// </summary>
            internal static _IDeferralFactory Instance { get; } = new _IDeferralFactory();

            IObjectReference global::WinRT.IWinRTObject.NativeObject => _obj;

            bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => false;

            private ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> MakeQueryInterfaceCache()
            {
                Interlocked.CompareExchange(ref _queryInterfaceCache, new(), null);
                return _queryInterfaceCache;
            }
            private volatile ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> _queryInterfaceCache;
            ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
            private ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
            {
                Interlocked.CompareExchange(ref _additionalTypeData, new(), null);
                return _additionalTypeData;
            }
            private volatile ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
            ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

            /// <summary>
            /// Marshals the handler, calls the native factory method through the factory's function
            /// table, and returns the new object's pointer to the caller, who must release it.
            /// </summary>
            public unsafe nint Create(global::Windows.Foundation.DeferralCompletedHandler handler)
            {
                ObjectReferenceValue __handler = default;
                nint __retval = default;
                try
                {
                    __handler = global::ABI.Windows.Foundation.DeferralCompletedHandler.CreateMarshaler2(handler);
                    // A failing HRESULT is thrown as a managed exception before __retval is
                    // returned; the finally still disposes the handler marshaler.
                    global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<nint, nint, nint*, int>**)ThisPtr)[6](ThisPtr, MarshalInspectable<object>.GetAbi(__handler), &__retval));
                    return __retval;
                }
                finally
                {
                    MarshalInspectable<object>.DisposeMarshaler(__handler);
                }
            }
        }

        public void Complete()
        {
            ABI.Windows.Foundation.IDeferralMethods.Complete(_objRef_global__Windows_Foundation_IDeferral);
        }

        /// <summary>
        /// Builds the IDisposable wrapper only when Dispose is first called.
        /// </summary>
        private global::System.IDisposable AsInternal(InterfaceTag<global::System.IDisposable> _) => (_lazy_global__System_IDisposable ?? Make__lazy_global__System_IDisposable());

        public void Dispose() => AsInternal(new InterfaceTag<global::System.IDisposable>()).Dispose();

        /// <summary>
        /// Returns false for every IID, so only the IInspectable check below can end a query early.
        /// </summary>
        private bool IsOverridableInterface(in Guid iid) => false;

        CustomQueryInterfaceResult ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
        {
            // Zeroed first so the early NotHandled return leaves ppv null.
            ppv = (global::System.IntPtr)0;
            // IInspectable requests are left to the default handling instead of being forwarded.
            if (IsOverridableInterface(in iid) || WinRT.InterfaceIIDs.IInspectable_IID == iid)
                return CustomQueryInterfaceResult.NotHandled;
            // Every other IID is answered by the native object; a non-negative HRESULT means
            // success, and ppv then holds the interface pointer.
            if (((IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
                return CustomQueryInterfaceResult.Handled;
            return CustomQueryInterfaceResult.NotHandled;
        }
    }
}
