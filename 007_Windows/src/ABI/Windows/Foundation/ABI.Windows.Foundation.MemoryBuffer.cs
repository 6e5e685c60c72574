/*
 * Marshaling helpers that move Windows.Foundation.MemoryBuffer objects and TypedEventHandler
 * delegates across the WinRT ABI boundary. The MemoryBuffer struct hands each conversion to the
 * WinRT marshaling helpers, using the identity of IMemoryBuffer. Null inputs become null
 * references or IntPtr.Zero wherever a null check is written. TypedEventHandler works in both
 * directions. Its static constructor copies a vtable into unmanaged memory, and that vtable's
 * Invoke slot leads native callers to Do_Abi_Invoke and on to the managed delegate. CreateRcw goes
 * the other way: it wraps a native delegate pointer in NativeDelegateWrapper, whose Invoke
 * marshals the arguments, calls the native Invoke slot and disposes the marshalers.
 */
namespace ABI.Windows.Foundation
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct MemoryBuffer
    {
        /// <summary>
        /// A null buffer yields a null marshaler, and GetAbi turns that back into IntPtr.Zero, so
        /// the two can be chained without a separate null check.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.Foundation.MemoryBuffer obj) => (obj is not null) ? global::WinRT.MarshalInterface<global::Windows.Foundation.IMemoryBuffer>.CreateMarshaler(obj) : null;
        /// <summary>
        /// The IID comes from the helper type that TypeExtensions.GetHelperType finds for
        /// IMemoryBuffer. This overload has no null check of its own.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.MemoryBuffer obj) => global::WinRT.MarshalInterface<global::Windows.Foundation.IMemoryBuffer>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.IMemoryBuffer))));
        public static unsafe nint GetAbi(global::WinRT.IObjectReference value) => (value is not null) ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : global::System.IntPtr.Zero;
        public static unsafe global::Windows.Foundation.MemoryBuffer FromAbi(nint thisPtr) => global::Windows.Foundation.MemoryBuffer.FromAbi(thisPtr);
        /// <summary>
        /// Null skips marshaling and returns IntPtr.Zero; otherwise Detach takes the raw pointer
        /// out of the ObjectReferenceValue built by CreateMarshaler2.
        /// </summary>
        public static unsafe nint FromManaged(global::Windows.Foundation.MemoryBuffer obj) => (obj is not null) ? CreateMarshaler2(obj).Detach() : global::System.IntPtr.Zero;
        /// <summary>
        /// Array marshaling reuses CreateMarshaler2 for each element, so every element gets the
        /// same IID as the single-object path.
        /// </summary>
        public static unsafe global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.MemoryBuffer>.MarshalerArray CreateMarshalerArray(global::Windows.Foundation.MemoryBuffer[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.MemoryBuffer>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));
        public static unsafe (int length, nint data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.MemoryBuffer>.GetAbiArray(box);
        /// <summary>
        /// Each native element is converted back through FromAbi above, which forwards to the
        /// projected MemoryBuffer.FromAbi.
        /// </summary>
        public static unsafe global::Windows.Foundation.MemoryBuffer[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.MemoryBuffer>.FromAbiArray(box, FromAbi);
        public static unsafe (int length, nint data) FromManagedArray(global::Windows.Foundation.MemoryBuffer[] array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.MemoryBuffer>.FromManagedArray(array, (o) => FromManaged(o));
        /// <summary>
        /// Releases what CreateMarshaler returned. DisposeMarshalerArray below is the matching
        /// release for CreateMarshalerArray.
        /// </summary>
        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value);
        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.MemoryBuffer>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.MemoryBuffer>.DisposeMarshalerArray(array);
        public static unsafe void DisposeAbi(nint abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);
        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
    /// <summary>
    /// All static state in this class belongs to one closed generic type. Each TSender/TResult pair
    /// therefore gets its own PIID, ABI delegate type, vtable and vtable memory.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Runtime.InteropServices.Guid("9de1c534-6ae1-11e0-84e1-18a905bcc53f")]
    internal static class TypedEventHandler<TSender, TResult>
    {
        /// <summary>
        /// Computed from the projected delegate type with its type arguments, so the value differs
        /// for each TSender/TResult pair.
        /// </summary>
        public static global::System.Guid PIID = global::WinRT.GuidGenerator.CreateIID(typeof(global::Windows.Foundation.TypedEventHandler<TSender, TResult>));
        /// <summary>
        /// Built at run time because the ABI types of the two arguments depend on TSender and
        /// TResult. Expression.GetDelegateType takes its last type as the return type, so the
        /// signature is (void*, sender ABI, result ABI) returning int.
        /// </summary>
        private static readonly global::System.Type Abi_Invoke_Type = global::System.Linq.Expressions.Expression.GetDelegateType(
            typeof(void*),
            global::WinRT.Marshaler<TSender>.AbiType,
            global::WinRT.Marshaler<TResult>.AbiType,
            typeof(int));
        /// <summary>
        /// Closes Do_Abi_Invoke over the two ABI types and binds it to Abi_Invoke_Type. The method
        /// is found by name with NonPublic|Static flags, so renaming or changing Do_Abi_Invoke
        /// makes GetMethod return null and this initializer throw.
        /// </summary>
        public static global::System.Delegate AbiInvokeDelegate { get; } = global::System.Delegate.CreateDelegate(
            Abi_Invoke_Type,
            typeof(TypedEventHandler<TSender, TResult>)
                .GetMethod("Do_Abi_Invoke", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(global::WinRT.Marshaler<TSender>.AbiType, global::WinRT.Marshaler<TResult>.AbiType));
        /// <summary>
        /// Pairs the standard IUnknown slots with an Invoke slot that points at AbiInvokeDelegate.
        /// The function pointer is valid only while that delegate is alive, and the static property
        /// keeps it alive. This initializer runs after Abi_Invoke_Type and AbiInvokeDelegate
        /// because static fields initialize in textual order.
        /// </summary>
        private static readonly global::WinRT.Interop.IDelegateVftbl AbiToProjectionVftable = new global::WinRT.Interop.IDelegateVftbl {
            IUnknownVftbl = global::WinRT.Interop.IUnknownVftbl.AbiToProjectionVftbl,
            Invoke = global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(AbiInvokeDelegate)
        };
        public static readonly nint AbiToProjectionVftablePtr;
        static TypedEventHandler()
        {
            // Allocates memory sized to IDelegateVftbl and associated with this closed generic
            // type, then copies the managed vtable struct into it. The false argument skips
            // freeing old contents, since the block is newly allocated.
            AbiToProjectionVftablePtr = global::WinRT.ComWrappersSupport.AllocateVtableMemory(typeof(TypedEventHandler<TSender, TResult>), global::System.Runtime.InteropServices.Marshal.SizeOf<global::WinRT.Interop.IDelegateVftbl>());
            global::System.Runtime.InteropServices.Marshal.StructureToPtr(AbiToProjectionVftable, AbiToProjectionVftablePtr, false);
        }
        /// <summary>
        /// Null gives a null marshaler. Otherwise the delegate is wrapped under the IID of this ABI
        /// class, with the true flag passed through unchanged.
        /// </summary>
        public static unsafe global::WinRT.IObjectReference CreateMarshaler(global::Windows.Foundation.TypedEventHandler<TSender, TResult> managedDelegate) =>
            managedDelegate is not null ? global::WinRT.MarshalDelegate.CreateMarshaler(managedDelegate, global::WinRT.GuidGenerator.GetIID(typeof(TypedEventHandler<TSender, TResult>)), true) : null;
        public static unsafe global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.TypedEventHandler<TSender, TResult> managedDelegate) =>
            global::WinRT.MarshalDelegate.CreateMarshaler2(managedDelegate, global::WinRT.GuidGenerator.GetIID(typeof(TypedEventHandler<TSender, TResult>)), true);
        public static unsafe nint GetAbi(global::WinRT.IObjectReference value) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.TypedEventHandler<TSender, TResult>>.GetAbi(value);
        public static unsafe global::Windows.Foundation.TypedEventHandler<TSender, TResult> FromAbi(nint nativeDelegate) => global::WinRT.MarshalDelegate.FromAbi<global::Windows.Foundation.TypedEventHandler<TSender, TResult>>(nativeDelegate);
        /// <summary>
        /// Gets an object reference for the native pointer under this class's IID and wraps it. The
        /// projected delegate returned is bound to the wrapper's Invoke, so calling it calls into
        /// native code.
        /// </summary>
        public static unsafe global::Windows.Foundation.TypedEventHandler<TSender, TResult> CreateRcw(nint ptr) => new(new NativeDelegateWrapper(global::WinRT.ComWrappersSupport.GetObjectReferenceForInterface<global::WinRT.Interop.IDelegateVftbl>(ptr, global::WinRT.GuidGenerator.GetIID(typeof(TypedEventHandler<TSender, TResult>)))).Invoke);
        /// <summary>
        /// Unlike the MemoryBuffer version, this has no null check before CreateMarshaler2 and
        /// Detach.
        /// </summary>
        public static unsafe nint FromManaged(global::Windows.Foundation.TypedEventHandler<TSender, TResult> managedDelegate) => CreateMarshaler2(managedDelegate).Detach();
        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.TypedEventHandler<TSender, TResult>>.DisposeMarshaler(value);
        public static unsafe void DisposeAbi(nint abi) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.TypedEventHandler<TSender, TResult>>.DisposeAbi(abi);
        /// <summary>
        /// The native entry point reached through the vtable's Invoke slot. thisPtr locates the
        /// managed delegate through FindObject, and both arguments are converted from their ABI
        /// form before the call. Exceptions cannot cross to native code, so they are stored with
        /// SetErrorInfo and returned as an HRESULT; 0 means success.
        /// </summary>
        private static unsafe int Do_Abi_Invoke<TSenderAbi, TResultAbi>(void* thisPtr, TSenderAbi sender, TResultAbi args)
        {
            try
            {
                global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.TypedEventHandler<TSender, TResult>>((global::System.IntPtr)thisPtr)(global::WinRT.Marshaler<TSender>.FromAbi(sender), global::WinRT.Marshaler<TResult>.FromAbi(args));
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
        /// <summary>
        /// The attribute names _nativeDelegate as the field that holds this wrapper's native object
        /// reference.
        /// </summary>
        [global::WinRT.ObjectReferenceWrapper(nameof(_nativeDelegate))]
        private sealed class NativeDelegateWrapper : global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
        {
            private readonly global::WinRT.ObjectReference<global::WinRT.Interop.IDelegateVftbl> _nativeDelegate;
            /// <summary>
            /// Both dictionaries start null and are created on first use; volatile makes a reader
            /// see the instance stored by another thread.
            /// </summary>
            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;

            public NativeDelegateWrapper(global::WinRT.ObjectReference<global::WinRT.Interop.IDelegateVftbl> nativeDelegate)
            {
                _nativeDelegate = nativeDelegate;
            }
            global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _nativeDelegate;
            bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
            {
                // CompareExchange stores the new dictionary only if the field is still null. When
                // two threads race, one dictionary is discarded and both return the instance
                // re-read from the field.
                _ = global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
                return _queryInterfaceCache;
            }
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
            {
                _ = global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
                return _additionalTypeData;
            }
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
            /// <summary>
            /// Converts the native Invoke slot into a delegate of Abi_Invoke_Type, then calls it
            /// with the argument array.
            /// </summary>
            public void Invoke(TSender sender, TResult args)
            {
                var abiInvoke = global::System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(_nativeDelegate.Vftbl.Invoke, Abi_Invoke_Type);
                global::System.Object __sender = default;
                global::System.Object __args = default;
                // Slot 0 is the native this pointer. Slots 1 and 2 are filled inside try, so a
                // marshaling failure still reaches finally.
                var __params = new global::System.Object[] { _nativeDelegate.ThisPtr, default, default };
                try
                {
                    __sender = global::WinRT.Marshaler<TSender>.CreateMarshaler(sender);
                    __params[1] = global::WinRT.Marshaler<TSender>.GetAbi(__sender);
                    __args = global::WinRT.Marshaler<TResult>.CreateMarshaler(args);
                    __params[2] = global::WinRT.Marshaler<TResult>.GetAbi(__args);
                    global::WinRT.DelegateExtensions.DynamicInvokeAbi(abiInvoke, __params);
                }
                finally
                {
                    // Runs even when marshaling or the call throws. If the sender marshaler fails,
                    // __args is still default when it is disposed.
                    global::WinRT.Marshaler<TSender>.DisposeMarshaler(__sender);
                    global::WinRT.Marshaler<TResult>.DisposeMarshaler(__args);
                }
            }
        }
    }
}
