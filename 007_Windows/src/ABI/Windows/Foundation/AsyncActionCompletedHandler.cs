/*
 * Bridges the non-generic completion callback for asynchronous actions between managed code and
 * WinRT native code, in both directions. Managed delegates go out through CreateMarshaler,
 * CreateMarshaler2 or FromManaged, each tagged with the IID taken from this class. Native callers
 * then reach the delegate through Do_Abi_Invoke, which finds the managed object behind the native
 * this pointer. Native delegates come in through CreateRcw, which wraps the interface reference in
 * NativeDelegateWrapper and returns a managed delegate bound to its Invoke, so calling that
 * delegate drives the native vtable.
 */
namespace ABI.Windows.Foundation
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Runtime.InteropServices;
    using global::WinRT;
    using global::WinRT.Interop;

    [Guid("a4ed5c81-76c9-40bd-8be6-b1d90fb20ae7")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static partial class AsyncActionCompletedHandler
    {
        private static readonly IDelegateVftbl AbiToProjectionVftable;
        public static readonly IntPtr AbiToProjectionVftablePtr;

        /// <summary>
        /// A null delegate yields a null reference here rather than a marshaler, so callers must
        /// check the result before using it.
        /// </summary>
        public static IObjectReference CreateMarshaler(global::Windows.Foundation.AsyncActionCompletedHandler managedDelegate)
        {
            return managedDelegate is not null ? MarshalDelegate.CreateMarshaler(managedDelegate, GuidGenerator.GetIID(typeof(AsyncActionCompletedHandler)), true) : null;
        }

        public static ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.AsyncActionCompletedHandler managedDelegate)
        {
            return MarshalDelegate.CreateMarshaler2(managedDelegate, GuidGenerator.GetIID(typeof(AsyncActionCompletedHandler)), true);
        }

        public static IntPtr GetAbi(IObjectReference value) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionCompletedHandler>.GetAbi(value);

        public static global::Windows.Foundation.AsyncActionCompletedHandler FromAbi(IntPtr nativeDelegate) => MarshalDelegate.FromAbi<global::Windows.Foundation.AsyncActionCompletedHandler>(nativeDelegate);

        /// <summary>
        /// The pointer is resolved to an object reference for this delegate's IID. The returned
        /// delegate targets the wrapper, which keeps that reference alive for as long as the
        /// delegate exists.
        /// </summary>
        public static global::Windows.Foundation.AsyncActionCompletedHandler CreateRcw(IntPtr ptr)
        {
            var nativeDelegate = ComWrappersSupport.GetObjectReferenceForInterface<IDelegateVftbl>(ptr, GuidGenerator.GetIID(typeof(AsyncActionCompletedHandler)));
            var nativeDelegateWrapper = new NativeDelegateWrapper(nativeDelegate);
            return new global::Windows.Foundation.AsyncActionCompletedHandler(nativeDelegateWrapper.Invoke);
        }

        [ObjectReferenceWrapper(nameof(_nativeDelegate))]
        sealed partial class NativeDelegateWrapper : IWinRTObject, IDynamicInterfaceCastable
        {
            /// <summary>
            /// Every Invoke call dispatches through this reference, which is also exposed as
            /// NativeObject for interface casts.
            /// </summary>
            private readonly ObjectReference<IDelegateVftbl> _nativeDelegate;

            public NativeDelegateWrapper(
                ObjectReference<IDelegateVftbl> nativeDelegate)
            {
                _nativeDelegate = nativeDelegate;
            }

            IObjectReference IWinRTObject.NativeObject => _nativeDelegate;
            bool IWinRTObject.HasUnwrappableNativeObject => true;

            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> _queryInterfaceCache;
            /// <summary>
            /// The dictionary is created lazily on first use, and MakeQueryInterfaceCache makes
            /// sure that racing threads end up sharing one instance.
            /// </summary>
            global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
            private global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache()
            {
                // CompareExchange installs the new dictionary only while the field is still null,
                // so a losing thread's dictionary is discarded. Returning the field rather than
                // the local instance hands every caller the winner.
                global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference>(), null);
                return _queryInterfaceCache;
            }

            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object> _additionalTypeData;
            global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object> IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
            private global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object> MakeAdditionalTypeData()
            {
                global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object>(), null);
                return _additionalTypeData;
            }

            public unsafe void Invoke(global::Windows.Foundation.IAsyncAction asyncInfo, global::Windows.Foundation.AsyncStatus asyncStatus)
            {
                // The this pointer and the vtable Invoke slot are read first. The slot is cast to
                // a stdcall function pointer that takes this, the async-info ABI pointer and the
                // status, and returns an HRESULT.
                var ThisPtr = _nativeDelegate.ThisPtr;
                var abiInvoke = (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::Windows.Foundation.AsyncStatus, int>)_nativeDelegate.Vftbl.Invoke;
                // Declared outside the try so that the finally block can dispose whatever was
                // created, even if marshaling or the native call throws.
                ObjectReferenceValue __asyncInfo = default;
                try
                {
                    __asyncInfo = MarshalInterface<global::Windows.Foundation.IAsyncAction>.CreateMarshaler2(asyncInfo);
                    // A failing HRESULT from the native side becomes a managed exception here, and
                    // the finally block still releases the marshaled asyncInfo.
                    ExceptionHelpers.ThrowExceptionForHR(abiInvoke(ThisPtr, MarshalInspectable<object>.GetAbi(__asyncInfo), asyncStatus));
                }
                finally
                {
                    MarshalInspectable<object>.DisposeMarshaler(__asyncInfo);
                }
            }
        }

        public static unsafe IntPtr FromManaged(global::Windows.Foundation.AsyncActionCompletedHandler managedDelegate)
        {
            // Detach takes the raw pointer out of the marshaler value, so the reference it returns
            // belongs to the caller and is not released here.
            return AsyncActionCompletedHandler.CreateMarshaler2(managedDelegate).Detach();
        }

        public static void DisposeMarshaler(IObjectReference value) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionCompletedHandler>.DisposeMarshaler(value);

        public static void DisposeAbi(IntPtr abi) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionCompletedHandler>.DisposeAbi(abi);

        /// <summary>
        /// Native code reaches this entry point through the vtable using stdcall, so no exception
        /// may escape it.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_Invoke(IntPtr thisPtr, IntPtr asyncInfo, global::Windows.Foundation.AsyncStatus asyncStatus)
        {
            try
            {
                // FindObject maps the native this pointer back to the managed delegate, and
                // asyncInfo is turned back into a managed IAsyncAction before the call.
                ComWrappersSupport.FindObject<global::Windows.Foundation.AsyncActionCompletedHandler>(thisPtr).Invoke(MarshalInterface<global::Windows.Foundation.IAsyncAction>.FromAbi(asyncInfo), asyncStatus);
            }
            catch (Exception ex)
            {
                // The exception is recorded as error info for the native caller and reported as an
                // HRESULT, while 0 below signals success.
                ExceptionHelpers.SetErrorInfo(ex);
                return ExceptionHelpers.GetHRForException(ex);
            }
            return 0;
        }
    }
}
