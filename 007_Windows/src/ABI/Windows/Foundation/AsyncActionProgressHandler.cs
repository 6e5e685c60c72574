/*
 * Marshals the generic progress callback for asynchronous actions, whose progress argument's
 * native type depends on TProgress. That native signature is known only at run time, so the class
 * builds a delegate type from Marshaler<TProgress>.AbiType and binds a closed Do_Abi_Invoke to it.
 * The static constructor then copies the resulting function pointer into an allocated vtable,
 * through which native callers land in Do_Abi_Invoke. In the other direction, CreateRcw wraps a
 * native delegate in NativeDelegateWrapper, whose Invoke marshals both arguments and calls the
 * native slot through a dynamically created delegate. The static field initializers depend on each
 * other in the order they are written.
 */
namespace ABI.Windows.Foundation
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Linq.Expressions;
    using global::System.Reflection;
    using global::System.Runtime.InteropServices;
    using global::WinRT;
    using global::WinRT.Interop;

    [Guid("6d844858-0cff-4590-ae89-95a5a5c8b4b8")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static class AsyncActionProgressHandler<TProgress>
    {
        /// <summary>
        /// This IID is derived from the projected generic delegate type, so it differs for each
        /// TProgress.
        /// </summary>
        public static Guid PIID = GuidGenerator.CreateIID(typeof(global::Windows.Foundation.AsyncActionProgressHandler<TProgress>));

        /// <summary>
        /// A null delegate gives a null reference instead of a marshaler.
        /// </summary>
        public static IObjectReference CreateMarshaler(global::Windows.Foundation.AsyncActionProgressHandler<TProgress> managedDelegate)
        {
            return managedDelegate is not null ? MarshalDelegate.CreateMarshaler(managedDelegate, GuidGenerator.GetIID(typeof(AsyncActionProgressHandler<TProgress>)), true) : null;
        }

        public static ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.AsyncActionProgressHandler<TProgress> managedDelegate)
        {
            return MarshalDelegate.CreateMarshaler2(managedDelegate, GuidGenerator.GetIID(typeof(AsyncActionProgressHandler<TProgress>)), true);
        }

        public static IntPtr GetAbi(IObjectReference value) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionProgressHandler<TProgress>>.GetAbi(value);

        public static global::Windows.Foundation.AsyncActionProgressHandler<TProgress> FromAbi(IntPtr nativeDelegate) => MarshalDelegate.FromAbi<global::Windows.Foundation.AsyncActionProgressHandler<TProgress>>(nativeDelegate);

        /// <summary>
        /// Builds the native Invoke signature at run time from the this pointer, the async-info
        /// pointer and the ABI form of the progress value. The last type, int, is the HRESULT
        /// return. For example, an ABI type of int would give a delegate over (void*, IntPtr, int)
        /// that returns int.
        /// </summary>
        private static readonly Type Abi_Invoke_Type = Expression.GetDelegateType(
            typeof(void*),
            typeof(IntPtr),
            Marshaler<TProgress>.AbiType,
            typeof(int));

        /// <summary>
        /// Binds Do_Abi_Invoke, closed over the ABI progress type, to Abi_Invoke_Type. Keeping it
        /// in a static property keeps the delegate reachable, which the function pointer taken from
        /// it below relies on.
        /// </summary>
        public static Delegate AbiInvokeDelegate { get; } = Delegate.CreateDelegate(Abi_Invoke_Type,
                typeof(AsyncActionProgressHandler<TProgress>).GetMethod("Do_Abi_Invoke", BindingFlags.Static | BindingFlags.NonPublic)
                .MakeGenericMethod(Marshaler<TProgress>.AbiType));

        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// this vtable is filled in by the time the constructor copies it.
        /// </summary>
        private static readonly IDelegateVftbl AbiToProjectionVftable = new IDelegateVftbl
        {
            IUnknownVftbl = IUnknownVftbl.AbiToProjectionVftbl,
            Invoke = Marshal.GetFunctionPointerForDelegate(AbiInvokeDelegate)
        };
        public static readonly IntPtr AbiToProjectionVftablePtr;
        static unsafe AsyncActionProgressHandler()
        {
            // Allocates native memory sized for one IDelegateVftbl and copies the managed vtable
            // into it. False means no old structure is freed, since the memory is new.
            AbiToProjectionVftablePtr = ComWrappersSupport.AllocateVtableMemory(typeof(AsyncActionProgressHandler<TProgress>), Marshal.SizeOf<IDelegateVftbl>());
            Marshal.StructureToPtr(AbiToProjectionVftable, AbiToProjectionVftablePtr, false);
        }

        /// <summary>
        /// The method is generic over the ABI progress type so that one method can match whatever
        /// signature Abi_Invoke_Type describes. Marshaler&lt;TProgress&gt;.FromAbi turns the value
        /// back into TProgress.
        /// </summary>
        private static unsafe int Do_Abi_Invoke<TProgressAbi>(void* thisPtr, IntPtr asyncInfo, TProgressAbi progressInfo)
        {
            try
            {
                ComWrappersSupport.FindObject<global::Windows.Foundation.AsyncActionProgressHandler<TProgress>>(new IntPtr(thisPtr)).Invoke(MarshalInterface<global::Windows.Foundation.IAsyncActionWithProgress<TProgress>>.FromAbi(asyncInfo), Marshaler<TProgress>.FromAbi(progressInfo));
            }
            catch (Exception ex)
            {
                // Exceptions must not cross into native code, so they are reported as error info
                // plus an HRESULT, and 0 means success.
                ExceptionHelpers.SetErrorInfo(ex);
                return ExceptionHelpers.GetHRForException(ex);
            }
            return 0;
        }

        /// <summary>
        /// Resolves the native pointer to a reference for this delegate's IID and returns a managed
        /// delegate whose calls run through NativeDelegateWrapper.Invoke.
        /// </summary>
        public static global::Windows.Foundation.AsyncActionProgressHandler<TProgress> CreateRcw(IntPtr ptr)
        {
            var nativeDelegate = ComWrappersSupport.GetObjectReferenceForInterface<IDelegateVftbl>(ptr, GuidGenerator.GetIID(typeof(AsyncActionProgressHandler<TProgress>)));
            var nativeDelegateWrapper = new NativeDelegateWrapper(nativeDelegate);
            return new global::Windows.Foundation.AsyncActionProgressHandler<TProgress>(nativeDelegateWrapper.Invoke);
        }

        public static IntPtr FromManaged(global::Windows.Foundation.AsyncActionProgressHandler<TProgress> managedDelegate)
        {
            // Detach passes the raw pointer out of the marshaler value, so the caller owns the
            // returned reference.
            return AsyncActionProgressHandler<TProgress>.CreateMarshaler2(managedDelegate).Detach();
        }

        public static void DisposeMarshaler(IObjectReference value) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionProgressHandler<TProgress>>.DisposeMarshaler(value);

        public static void DisposeAbi(IntPtr abi) => MarshalInterfaceHelper<global::Windows.Foundation.AsyncActionProgressHandler<TProgress>>.DisposeAbi(abi);

        [ObjectReferenceWrapper(nameof(_nativeDelegate))]
        sealed class NativeDelegateWrapper : IWinRTObject, IDynamicInterfaceCastable
        {
            /// <summary>
            /// Each Invoke call reads the this pointer and the vtable slot from this native
            /// delegate reference.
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
            /// Created lazily, and the CompareExchange in MakeQueryInterfaceCache lets racing
            /// threads agree on one dictionary.
            /// </summary>
            global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
            private global::System.Collections.Concurrent.ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache()
            {
                // The new dictionary is installed only while the field is null, and reading the
                // field back gives every caller the winning dictionary.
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

            public unsafe void Invoke(global::Windows.Foundation.IAsyncActionWithProgress<TProgress> asyncInfo, TProgress progressInfo)
            {
                var ThisPtr = _nativeDelegate.ThisPtr;
                // The slot cannot be cast to a typed function pointer because the progress
                // argument's type varies. It is therefore wrapped in a delegate of the
                // runtime-built type and called with boxed arguments.
                var abiInvoke = Marshal.GetDelegateForFunctionPointer(_nativeDelegate.Vftbl.Invoke, Abi_Invoke_Type);
                ObjectReferenceValue __asyncInfo = default;
                object __progressInfo_abi = default;
                // Slot 0 holds the this pointer, and slots 1 and 2 are filled with the marshaled
                // async info and progress value inside the try.
                var __params = new object[] { ThisPtr, null, null };
                try
                {
                    __asyncInfo = MarshalInterface<global::Windows.Foundation.IAsyncActionWithProgress<TProgress>>.CreateMarshaler2(asyncInfo);
                    __params[1] = MarshalInspectable<object>.GetAbi(__asyncInfo);
                    // The progress value has its own marshaler. Its ABI form goes into the
                    // argument array, and the marshaler is disposed in finally alongside the
                    // async-info marshaler.
                    __progressInfo_abi = Marshaler<TProgress>.CreateMarshaler(progressInfo);
                    __params[2] = Marshaler<TProgress>.GetAbi(__progressInfo_abi);
                    DelegateExtensions.DynamicInvokeAbi(abiInvoke, __params);
                }
                finally
                {
                    MarshalInspectable<object>.DisposeMarshaler(__asyncInfo);
                    Marshaler<TProgress>.DisposeMarshaler(__progressInfo_abi);
                }
            }
        }
    }
}
