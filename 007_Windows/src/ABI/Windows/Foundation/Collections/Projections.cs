/*
 * Converts between managed projections of WinRT collection types and the raw interface pointers
 * passed across the native boundary. StringMap and ValueSet go through interface marshalers for
 * IDictionary<string, string> and IPropertySet, and each offers single-value, array and disposal
 * helpers. VectorChangedEventHandler<T> works in both directions. Its static constructor builds a
 * native vtable whose Invoke slot routes native calls into a managed delegate, and
 * NativeDelegateWrapper lets managed code call a delegate that lives on the native side.
 * EventRegistrationToken returns a fixed signature string for the token struct.
 */
using System;
using System.Runtime.InteropServices;
using WinRT;

#pragma warning disable CS0169
#pragma warning disable CS0649
#pragma warning disable CS1591
#pragma warning disable CS0108

namespace ABI.Windows.Foundation.Collections
{
    /// <summary>
    /// Holds only static helpers, and a StringMap is marshaled as its IDictionary&lt;string,
    /// string&gt; interface rather than as a class-specific pointer.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct StringMap
    {
        /// <summary>
        /// A null map yields a null reference instead of an empty marshaler, so callers must handle
        /// null before calling GetAbi.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.Foundation.Collections.StringMap obj) => obj is null ? null : MarshalInterface<global::System.Collections.Generic.IDictionary<string, string>>.CreateMarshaler(obj);

        /// <summary>
        /// The IID is computed from the helper type of IDictionary&lt;string, string&gt;. No null
        /// check is made here; FromManaged tests for null before it calls this method.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.Collections.StringMap obj) => MarshalInterface<global::System.Collections.Generic.IDictionary<string, string>>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(typeof(global::System.Collections.Generic.IDictionary<string, string>).GetHelperType()));

        /// <summary>
        /// Mirrors CreateMarshaler's null rule: a null reference gives IntPtr.Zero, so a null map
        /// travels as a null pointer.
        /// </summary>
        public static unsafe global::System.IntPtr GetAbi(global::WinRT.IObjectReference value) => value is null ? global::System.IntPtr.Zero : MarshalInterfaceHelper<object>.GetAbi(value);

        /// <summary>
        /// Hands the pointer to the projected class's own FromAbi, so the pointer-to-object rule
        /// lives there and not in this struct.
        /// </summary>
        public static unsafe global::Windows.Foundation.Collections.StringMap FromAbi(global::System.IntPtr thisPtr) => global::Windows.Foundation.Collections.StringMap.FromAbi(thisPtr);

        /// <summary>
        /// Detach takes the pointer out of the marshaler, so the returned reference belongs to the
        /// caller. A null map returns IntPtr.Zero without creating a marshaler.
        /// </summary>
        public static unsafe global::System.IntPtr FromManaged(global::Windows.Foundation.Collections.StringMap obj) => obj is null ? global::System.IntPtr.Zero : CreateMarshaler2(obj).Detach();

        /// <summary>
        /// Each element is marshaled with CreateMarshaler2. The returned MarshalerArray is what
        /// DisposeMarshalerArray expects afterwards.
        /// </summary>
        public static global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.Collections.StringMap>.MarshalerArray CreateMarshalerArray(global::Windows.Foundation.Collections.StringMap[] array) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.StringMap>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));

        public static unsafe (int length, global::System.IntPtr data) GetAbiArray(object box) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.StringMap>.GetAbiArray(box);

        /// <summary>
        /// Each native pointer in the box is turned back into a StringMap through FromAbi above.
        /// </summary>
        public static unsafe global::Windows.Foundation.Collections.StringMap[] FromAbiArray(object box) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.StringMap>.FromAbiArray(box, FromAbi);

        /// <summary>
        /// Goes through FromManaged per element, so a null entry becomes IntPtr.Zero and other
        /// entries become detached references.
        /// </summary>
        public static unsafe (int length, global::System.IntPtr data) FromManagedArray(global::Windows.Foundation.Collections.StringMap[] array) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.StringMap>.FromManagedArray(array, (o) => FromManaged(o));

        /// <summary>
        /// Release goes through the generic inspectable helper, not through a map-specific one, so
        /// it does not depend on the map type.
        /// </summary>
        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => MarshalInspectable<object>.DisposeMarshaler(value);

        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.Collections.StringMap>.MarshalerArray array) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.StringMap>.DisposeMarshalerArray(array);

        public static unsafe void DisposeAbi(global::System.IntPtr abi) => MarshalInspectable<object>.DisposeAbi(abi);

        public static void DisposeAbiArray(object box) => MarshalInspectable<object>.DisposeAbiArray(box);
    }

    /// <summary>
    /// Same pattern as StringMap, but a ValueSet is marshaled as its IPropertySet interface.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal struct ValueSet
    {
        /// <summary>
        /// A null set yields a null reference, which GetAbi below maps to IntPtr.Zero.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.Foundation.Collections.ValueSet obj) => obj is null ? null : MarshalInterface<global::Windows.Foundation.Collections.IPropertySet>.CreateMarshaler(obj);

        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.Collections.ValueSet obj) => MarshalInterface<global::Windows.Foundation.Collections.IPropertySet>.CreateMarshaler2(obj, global::WinRT.GuidGenerator.GetIID(typeof(global::Windows.Foundation.Collections.IPropertySet).GetHelperType()));

        public static unsafe global::System.IntPtr GetAbi(global::WinRT.IObjectReference value) => value is null ? global::System.IntPtr.Zero : MarshalInterfaceHelper<object>.GetAbi(value);

        public static unsafe global::Windows.Foundation.Collections.ValueSet FromAbi(global::System.IntPtr thisPtr) => global::Windows.Foundation.Collections.ValueSet.FromAbi(thisPtr);

        /// <summary>
        /// A null set becomes IntPtr.Zero; otherwise the detached reference belongs to the caller.
        /// </summary>
        public static unsafe global::System.IntPtr FromManaged(global::Windows.Foundation.Collections.ValueSet obj) => obj is null ? global::System.IntPtr.Zero : CreateMarshaler2(obj).Detach();

        public static global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.Collections.ValueSet>.MarshalerArray CreateMarshalerArray(global::Windows.Foundation.Collections.ValueSet[] array) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.ValueSet>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));

        public static unsafe (int length, global::System.IntPtr data) GetAbiArray(object box) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.ValueSet>.GetAbiArray(box);

        public static unsafe global::Windows.Foundation.Collections.ValueSet[] FromAbiArray(object box) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.ValueSet>.FromAbiArray(box, FromAbi);

        /// <summary>
        /// Per element through FromManaged, so null entries in the array become zero pointers.
        /// </summary>
        public static unsafe (int length, global::System.IntPtr data) FromManagedArray(global::Windows.Foundation.Collections.ValueSet[] array) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.ValueSet>.FromManagedArray(array, (o) => FromManaged(o));

        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => MarshalInspectable<object>.DisposeMarshaler(value);

        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.Collections.ValueSet>.MarshalerArray array) => MarshalInterfaceHelper<global::Windows.Foundation.Collections.ValueSet>.DisposeMarshalerArray(array);

        public static unsafe void DisposeAbi(global::System.IntPtr abi) => MarshalInspectable<object>.DisposeAbi(abi);

        public static void DisposeAbiArray(object box) => MarshalInspectable<object>.DisposeAbiArray(box);
    }

    /// <summary>
    /// Generic marshaler for the vector-changed delegate. Its static state is built once per closed
    /// T.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Runtime.InteropServices.Guid("0C051752-9FBF-4C70-AA0C-0E4C82D9A761")]
    internal static class VectorChangedEventHandler<T>
    {
        /// <summary>
        /// Computed from the projected delegate type closed over T, so each element type gets its
        /// own interface ID.
        /// </summary>
        public static global::System.Guid PIID = global::WinRT.GuidGenerator.CreateIID(typeof(global::Windows.Foundation.Collections.VectorChangedEventHandler<T>));

        /// <summary>
        /// Native call shape: a this pointer, sender and event-args pointers, and an int HRESULT.
        /// Expression.GetDelegateType treats its last type argument as the return type.
        /// </summary>
        private static readonly global::System.Type Abi_Invoke_Type = global::System.Linq.Expressions.Expression.GetDelegateType(typeof(void*), typeof(global::System.IntPtr), typeof(global::System.IntPtr), typeof(int));
        private static readonly global::WinRT.Interop.IDelegateVftbl AbiToProjectionVftable;
        public static readonly IntPtr AbiToProjectionVftablePtr;
        /// <summary>
        /// The order matters: the invoke delegate must exist before its function pointer can be put
        /// into the vtable. The vtable must be filled in before it is copied into native memory.
        /// </summary>
        static VectorChangedEventHandler()
        {
            // Binds the private static Do_Abi_Invoke by reflection. Keeping it in a static
            // property keeps the delegate reachable, because a function pointer from
            // GetFunctionPointerForDelegate stays valid only while its delegate is alive.
            AbiInvokeDelegate = global::System.Delegate.CreateDelegate(Abi_Invoke_Type, typeof(global::ABI.Windows.Foundation.Collections.VectorChangedEventHandler<T>).GetMethod("Do_Abi_Invoke", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Static));
            AbiToProjectionVftable = new global::WinRT.Interop.IDelegateVftbl
            {
                // The IUnknown slots reuse the shared vtable; only Invoke is specific to this
                // delegate type.
                IUnknownVftbl = global::WinRT.Interop.IUnknownVftbl.AbiToProjectionVftbl,
                Invoke = Marshal.GetFunctionPointerForDelegate(AbiInvokeDelegate)
            };
            // The vtable memory is tied to this ABI type and sized exactly to one IDelegateVftbl.
            AbiToProjectionVftablePtr = global::WinRT.ComWrappersSupport.AllocateVtableMemory(typeof(global::ABI.Windows.Foundation.Collections.VectorChangedEventHandler<T>), global::System.Runtime.InteropServices.Marshal.SizeOf<global::WinRT.Interop.IDelegateVftbl>());
            // false because the memory is freshly allocated and holds no old structure to free
            // before copying.
            global::System.Runtime.InteropServices.Marshal.StructureToPtr(AbiToProjectionVftable, AbiToProjectionVftablePtr, false);
        }

        public static global::System.Delegate AbiInvokeDelegate { get; }
        /// <summary>
        /// A null delegate gives a null reference. A non-null delegate is wrapped so that native
        /// code can call it through the vtable built above.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::Windows.Foundation.Collections.VectorChangedEventHandler<T> managedDelegate) => managedDelegate is null ? null : global::WinRT.MarshalDelegate.CreateMarshaler(managedDelegate, global::WinRT.GuidGenerator.GetIID(typeof(global::ABI.Windows.Foundation.Collections.VectorChangedEventHandler<T>)), true);
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.Collections.VectorChangedEventHandler<T> managedDelegate) => global::WinRT.MarshalDelegate.CreateMarshaler2(managedDelegate, global::WinRT.GuidGenerator.GetIID(typeof(global::ABI.Windows.Foundation.Collections.VectorChangedEventHandler<T>)), true);
        public static unsafe IntPtr GetAbi(global::WinRT.IObjectReference value) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.Collections.VectorChangedEventHandler<T>>.GetAbi(value);
        public static global::Windows.Foundation.Collections.VectorChangedEventHandler<T> FromAbi(IntPtr nativeDelegate) => global::WinRT.MarshalDelegate.FromAbi<global::Windows.Foundation.Collections.VectorChangedEventHandler<T>>(nativeDelegate);
        /// <summary>
        /// Wraps a native delegate pointer in an object reference queried for the delegate IID,
        /// then returns a managed delegate bound to the wrapper's Invoke. Calling the result
        /// therefore calls into native code.
        /// </summary>
        public static global::Windows.Foundation.Collections.VectorChangedEventHandler<T> CreateRcw(IntPtr ptr)
        {
            return new global::Windows.Foundation.Collections.VectorChangedEventHandler<T>(new global::ABI.Windows.Foundation.Collections.VectorChangedEventHandler<T>.NativeDelegateWrapper(global::WinRT.ComWrappersSupport.GetObjectReferenceForInterface<global::WinRT.Interop.IDelegateVftbl>(ptr, global::WinRT.GuidGenerator.GetIID(typeof(global::ABI.Windows.Foundation.Collections.VectorChangedEventHandler<T>)))).Invoke);
        }
        /// <summary>
        /// Detaches the marshaler's pointer, so the caller owns the returned reference. DisposeAbi
        /// is the matching release helper in this class.
        /// </summary>
        public static unsafe IntPtr FromManaged(global::Windows.Foundation.Collections.VectorChangedEventHandler<T> managedDelegate) => VectorChangedEventHandler<T>.CreateMarshaler2(managedDelegate).Detach();
        public static unsafe void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.Collections.VectorChangedEventHandler<T>>.DisposeMarshaler(value);
        public static unsafe void DisposeAbi(IntPtr abi) => global::WinRT.MarshalInterfaceHelper<global::Windows.Foundation.Collections.VectorChangedEventHandler<T>>.DisposeAbi(abi);

        /// <summary>
        /// Native callers reach this method through the vtable's Invoke slot. thisPtr is mapped
        /// back to the managed delegate, and both pointer arguments are turned into projected
        /// objects before the call.
        /// </summary>
        private static unsafe int Do_Abi_Invoke(void* thisPtr, IntPtr sender, IntPtr @event)
        {
            // Exceptions must not cross into native code, so every failure is turned into an
            // HRESULT return value.
            try
            {
                global::WinRT.ComWrappersSupport.FindObject<global::Windows.Foundation.Collections.VectorChangedEventHandler<T>>((IntPtr)thisPtr).Invoke(global::WinRT.MarshalInterface<global::Windows.Foundation.Collections.IObservableVector<T>>.FromAbi(sender), global::WinRT.MarshalInterface<global::Windows.Foundation.Collections.IVectorChangedEventArgs>.FromAbi(@event));
            }
            catch (global::System.Exception __exception__)
            {
                // Error info is recorded before the HRESULT is computed, so the native caller can
                // read details of the same exception.
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            // 0 is S_OK and signals that the managed handler completed.
            return 0;
        }
        /// <summary>
        /// Names the field that holds the native reference for this wrapper.
        /// </summary>
        [global::WinRT.ObjectReferenceWrapper(nameof(_nativeDelegate))]
        private sealed class NativeDelegateWrapper : global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
        {
            private readonly global::WinRT.ObjectReference<global::WinRT.Interop.IDelegateVftbl> _nativeDelegate;
            /// <summary>
            /// Both caches start out null and are created lazily on first access. volatile makes
            /// the other threads see the published dictionary.
            /// </summary>
            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
            public NativeDelegateWrapper(global::WinRT.ObjectReference<global::WinRT.Interop.IDelegateVftbl> nativeDelegate) { _nativeDelegate = nativeDelegate; }
            global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _nativeDelegate;
            /// <summary>
            /// Always true: the wrapper exists only to expose its native delegate reference.
            /// </summary>
            bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();

            /// <summary>
            /// CompareExchange installs the new dictionary only if the field is still null. If two
            /// threads both see null and both allocate, one wins, the other's dictionary is
            /// dropped, and both return the winner read back from the field.
            /// </summary>
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
            {
                _ = global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
                return _queryInterfaceCache;
            }
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

            /// <summary>
            /// Same publish-once pattern as MakeQueryInterfaceCache, for the per-type data cache.
            /// </summary>
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
            {
                _ = global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
                return _additionalTypeData;
            }
            /// <summary>
            /// Reads the Invoke function pointer from the native vtable on each call and views it
            /// as a delegate of Abi_Invoke_Type. It marshals sender and event, then calls through
            /// dynamic invoke with the native this pointer as the first argument.
            /// </summary>
            public unsafe void Invoke(global::Windows.Foundation.Collections.IObservableVector<T> sender, global::Windows.Foundation.Collections.IVectorChangedEventArgs @event)
            {
                var ThisPtr = _nativeDelegate.ThisPtr;
                var Marshal_Invoke = Marshal.GetDelegateForFunctionPointer(_nativeDelegate.Vftbl.Invoke, Abi_Invoke_Type);
                // Marshalers start as default so the finally block has values to pass even if
                // creating one throws.
                global::WinRT.ObjectReferenceValue sender__abi_marshaler = default;
                global::WinRT.ObjectReferenceValue @event__abi_marshaler = default;
                // The slot order matches Abi_Invoke_Type: this pointer, sender, event. Slots 1 and
                // 2 are filled after marshaling.
                var __params = new object[] { ThisPtr, default, default };
                try
                {
                    sender__abi_marshaler = global::WinRT.MarshalInterface<global::Windows.Foundation.Collections.IObservableVector<T>>.CreateMarshaler2(sender);
                    __params[1] = MarshalInspectable<object>.GetAbi(sender__abi_marshaler);
                    @event__abi_marshaler = global::WinRT.MarshalInterface<global::Windows.Foundation.Collections.IVectorChangedEventArgs>.CreateMarshaler2(@event);
                    __params[2] = MarshalInspectable<object>.GetAbi(@event__abi_marshaler);

                    global::WinRT.DelegateExtensions.DynamicInvokeAbi(Marshal_Invoke, __params);
                }
                finally
                {
                    // Both marshalers are released whether or not the native call or an earlier
                    // marshaling step threw.
                    MarshalInspectable<object>.DisposeMarshaler(sender__abi_marshaler);
                    MarshalInspectable<object>.DisposeMarshaler(@event__abi_marshaler);
                }
            }
        }
    }
}

namespace ABI.WinRT
{
    /// <summary>
    /// Type helper methods for 'Windows.Foundation.EventRegistrationToken'.
    /// </summary>
    internal static class EventRegistrationToken
    {
        /// <summary>
        /// String representation for the 'Windows.Foundation.EventRegistrationToken' type. 
        /// </summary>
        public static string GetGuidSignature() => "struct(Windows.Foundation.EventRegistrationToken;i8)";
    }
}
