/*
 * Marshals the completion callback for asynchronous actions that report progress of type
 * TProgress, between managed code and WinRT native code. The native signature does not depend on
 * TProgress, yet it is still expressed as a delegate type built at run time. That delegate is
 * bound to Do_Abi_Invoke, turned into a function pointer and copied into a vtable, which the
 * static constructor allocates once per closed generic type. Native callers reach the managed
 * delegate through Do_Abi_Invoke, while CreateRcw returns a managed delegate backed by
 * NativeDelegateWrapper, whose Invoke marshals the async info and calls the native slot.
 */
namespace ABI.Windows.Foundation
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Linq.Expressions;
    using global::System.Reflection;
    using global::System.Runtime.InteropServices;
    using global::WinRT;
    using global::WinRT.Interop;

    [Guid("9c029f91-cc84-44fd-ac26-0a6c4e555281")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static class AsyncActionWithProgressCompletedHandler<TProgress>
    {
        /// <summary>
        /// This IID is computed from the projected generic delegate type, so each TProgress gets
        /// its own value.
        /// </summary>
        public static Guid PIID = GuidGenerator.CreateIID(typeof(global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress>));

        /// <summary>
        /// A null delegate returns null instead of a marshaler.
        /// </summary>
        public static IObjectReference CreateMarshaler(global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress> managedDelegate)
        {
            return managedDelegate is not null ? MarshalDelegate.CreateMarshaler(managedDelegate, GuidGenerator.GetIID(typeof(AsyncActionWithProgressCompletedHandler<TProgress>)), true) : null;
        }

        public static ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress> managedDelegate)
        {
            return MarshalDelegate.CreateMarshaler2(managedDelegate, GuidGenerator.GetIID(typeof(AsyncActionWithProgressCompletedHandler<TProgress>)), true);
        }

        public static IntPtr GetAbi(IObjectReference value) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress>>.GetAbi(value);

        public static global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress> FromAbi(IntPtr nativeDelegate) => MarshalDelegate.FromAbi<global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress>>(nativeDelegate);

        /// <summary>
        /// Describes the native Invoke slot as this pointer, async-info pointer and status. Int is
        /// the HRESULT return, because GetDelegateType treats the last type as the return type.
        /// </summary>
        private static readonly Type Abi_Invoke_Type =
            Expression.GetDelegateType(
                typeof(void*),
                typeof(IntPtr),
                typeof(global::Windows.Foundation.AsyncStatus),
                typeof(int));

        /// <summary>
        /// Do_Abi_Invoke is not generic here because the status type is fixed, so it binds
        /// directly. Storing the delegate keeps it reachable for as long as the function pointer
        /// taken from it is in use.
        /// </summary>
        public static Delegate AbiInvokeDelegate { get; }
            = Delegate.CreateDelegate(Abi_Invoke_Type,
                typeof(AsyncActionWithProgressCompletedHandler<TProgress>).GetMethod("Do_Abi_Invoke", BindingFlags.Static | BindingFlags.NonPublic));

        /// <summary>
        /// This is ready before the static constructor runs, because field initializers precede its
        /// body, and it uses AbiInvokeDelegate declared above it.
        /// </summary>
        private static readonly IDelegateVftbl AbiToProjectionVftable = new IDelegateVftbl
        {
            IUnknownVftbl = IUnknownVftbl.AbiToProjectionVftbl,
            Invoke = Marshal.GetFunctionPointerForDelegate(AbiInvokeDelegate)
        };
        public static readonly IntPtr AbiToProjectionVftablePtr;
        static unsafe AsyncActionWithProgressCompletedHandler()
        {
            // Sized for a single IDelegateVftbl, and the copy passes false because the memory
            // holds no previous structure.
            AbiToProjectionVftablePtr = ComWrappersSupport.AllocateVtableMemory(typeof(AsyncActionWithProgressCompletedHandler<TProgress>), Marshal.SizeOf<IDelegateVftbl>());
            Marshal.StructureToPtr(AbiToProjectionVftable, AbiToProjectionVftablePtr, false);
        }

        /// <summary>
        /// The native pointer is resolved to an object reference for this delegate's IID, and the
        /// returned managed delegate forwards calls to the wrapper's Invoke.
        /// </summary>
        public static global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress> CreateRcw(IntPtr ptr)
        {
            var nativeDelegate = ComWrappersSupport.GetObjectReferenceForInterface<IDelegateVftbl>(ptr, GuidGenerator.GetIID(typeof(AsyncActionWithProgressCompletedHandler<TProgress>)));
            var nativeDelegateWrapper = new NativeDelegateWrapper(nativeDelegate);
            return new global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress>(nativeDelegateWrapper.Invoke);
        }

        public static IntPtr FromManaged(global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress> managedDelegate)
        {
            // Detach takes the pointer out of the marshaler value, so the caller owns the
            // reference it returns.
            return AsyncActionWithProgressCompletedHandler<TProgress>.CreateMarshaler2(managedDelegate).Detach();
        }

        public static void DisposeMarshaler(IObjectReference value) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress>>.DisposeMarshaler(value);

        public static void DisposeAbi(IntPtr abi) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress>>.DisposeAbi(abi);

        private static unsafe int Do_Abi_Invoke(void* thisPtr, IntPtr asyncInfo, global::Windows.Foundation.AsyncStatus asyncStatus)
        {
            try
            {
                // Finds the managed delegate behind the native this pointer and converts asyncInfo
                // back to the managed interface, while the status passes through unchanged.
                ComWrappersSupport.FindObject<global::Windows.Foundation.AsyncActionWithProgressCompletedHandler<TProgress>>(new IntPtr(thisPtr)).Invoke(MarshalInterface<global::Windows.Foundation.IAsyncActionWithProgress<TProgress>>.FromAbi(asyncInfo), asyncStatus);
            }
            catch (Exception ex)
            {
                // No exception may escape to the native caller, so it is turned into error info
                // and an HRESULT, and 0 means success.
                ExceptionHelpers.SetErrorInfo(ex);
                return ExceptionHelpers.GetHRForException(ex);
            }
            return 0;
        }

        [ObjectReferenceWrapper(nameof(_nativeDelegate))]
        sealed class NativeDelegateWrapper : IWinRTObject, IDynamicInterfaceCastable
        {
            /// <summary>
            /// Invoke dispatches through this native delegate reference, which is also exposed as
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
            /// Created lazily, and MakeQueryInterfaceCache lets concurrent first callers share one
            /// dictionary.
            /// </summary>
            global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
            private global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache()
            {
                // Installs the new dictionary only if none exists yet, then returns whichever one
                // the field holds.
                global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference>(), null);
                return _queryInterfaceCache;
            }

            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object> _additionalTypeData;
            /// <summary>
            /// Uses the same lazy, race-tolerant creation as the query-interface cache.
            /// </summary>
            global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object> IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
            private global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object> MakeAdditionalTypeData()
            {
                global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, object>(), null);
                return _additionalTypeData;
            }

            public unsafe void Invoke(global::Windows.Foundation.IAsyncActionWithProgress<TProgress> asyncInfo, global::Windows.Foundation.AsyncStatus asyncStatus)
            {
                var ThisPtr = _nativeDelegate.ThisPtr;
                // Wraps the native slot in a delegate of the runtime-built type, which is then
                // invoked with boxed arguments.
                var abiInvoke = Marshal.GetDelegateForFunctionPointer(_nativeDelegate.Vftbl.Invoke, Abi_Invoke_Type);
                ObjectReferenceValue __asyncInfo = default;
                // The status needs no marshaling, so it goes in directly, and slot 1 is filled
                // with the async-info pointer inside the try.
                var __params = new object[] { ThisPtr, null, asyncStatus };
                try
                {
                    __asyncInfo = MarshalInterface<global::Windows.Foundation.IAsyncActionWithProgress<TProgress>>.CreateMarshaler2(asyncInfo);
                    __params[1] = MarshalInspectable<object>.GetAbi(__asyncInfo);
                    DelegateExtensions.DynamicInvokeAbi(abiInvoke, __params);
                }
                finally
                {
                    // Releases the async-info marshaler whether or not the native call throws.
                    MarshalInspectable<object>.DisposeMarshaler(__asyncInfo);
                }
            }
        }
    }
}
