/*
 * A managed projection of a Windows Runtime property set: it wraps a native COM object and exposes
 * it as a string-to-object dictionary that raises change events. The public constructor activates
 * a native instance, registers this wrapper for it, and keeps a reference converted to the
 * IPropertySet interface in _inner. Dictionary, enumeration and event members forward to static
 * ABI helpers, each through an interface reference taken from the native object on first use. Each
 * such reference is cached in a volatile field published with Interlocked.CompareExchange, so
 * concurrent first callers share one reference. Equality and hashing compare native pointers, and
 * ICustomQueryInterface passes COM queries other than IInspectable to the native object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using WinRT;
using static System.Runtime.InteropServices.ComTypes.IBindCtx;

namespace Windows.Foundation.Collections
{
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    internal sealed partial class PropertySet
    {
        /// <summary>
        /// Reference to the native object, already converted to IPropertySet by the internal
        /// constructor. ThisPtr, NativeObject and the IPropertySet reference all read this field.
        /// </summary>
        private global::WinRT.IObjectReference _inner;
        /// <summary>
        /// Chaining to the internal constructor sets _inner before this body runs. That order
        /// matters because ThisPtr, used by the registration below, reads _inner.
        /// </summary>
        public PropertySet() : this(global::WinRT.ActivationFactory<PropertySet>.ActivateInstance<global::WinRT.Interop.IUnknownVftbl>())
        {
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface((object)this, ThisPtr);
            // Runs after registration, so the wrapper is already known for the native pointer when
            // the helper receives the reference.
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer yields null without calling the marshaler. Any other pointer is handed to
        /// MarshalInspectable, which produces the managed PropertySet.
        /// </summary>
        public static new PropertySet FromAbi(global::System.IntPtr thisPtr) => (thisPtr == global::System.IntPtr.Zero) ? null : global::WinRT.MarshalInspectable<PropertySet>.FromAbi(thisPtr);
        internal PropertySet(global::WinRT.IObjectReference objRef)
        {
            // Only the result of As is stored. The passed-in reference itself is not kept, so
            // _inner always holds the IPropertySet view.
            _inner = objRef.As(global::WinRT.GuidGenerator.GetIID(typeof(global::Windows.Foundation.Collections.IPropertySet).GetHelperType()));
        }
        /// <summary>
        /// Native pointer behind equality, hashing and the constructor's registration. When _inner
        /// is set it is read directly; otherwise it is read through NativeObject.
        /// </summary>
        private nint ThisPtr => _inner != null ? _inner.ThisPtr : ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr;

    }
    sealed partial class PropertySet
    {
        /// <summary>
        /// No separate query is needed for IPropertySet, because the constructor already converted
        /// _inner to that interface.
        /// </summary>
        private global::WinRT.IObjectReference _objRef_global__Windows_Foundation_Collections_IPropertySet => _inner;
    }
    sealed partial class PropertySet
    {
        /// <summary>
        /// Lazily filled cache of the IObservableMap&lt;string, object&gt; view. It is volatile so
        /// a reference published by one thread is seen by readers on other threads.
        /// </summary>
        private volatile global::WinRT.IObjectReference ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_;
        private global::WinRT.IObjectReference Make___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_()
        {
            // Reflection builds IObjectReference.As<TVftbl>() for the vtable type of the
            // interface's helper type and invokes it on the native object. CompareExchange stores
            // the result only if the field is still null. When two threads race, the later result
            // is dropped.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_, (global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[] { global::WinRT.TypeExtensions.FindVftblType(typeof(global::Windows.Foundation.Collections.IObservableMap<string, object>).GetHelperType()) }).Invoke(((global::WinRT.IWinRTObject)this).NativeObject, null), null);
            // Returns the field rather than the local As result, so a thread that lost the race
            // still gets the reference the winner stored.
            return ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_;
        }
        /// <summary>
        /// Fast path reads the cached field; only a null field takes the reflective path above.
        /// </summary>
        private global::WinRT.IObjectReference _objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_ => ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_ ?? Make___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_();
    }
    sealed partial class PropertySet
    {
        /// <summary>
        /// Same lazy, race-tolerant caching as the IObservableMap reference, here for the
        /// IDictionary&lt;string, object&gt; view used by most dictionary members.
        /// </summary>
        private volatile global::WinRT.IObjectReference ___objRef_global__System_Collections_Generic_IDictionary_string__object_;
        private global::WinRT.IObjectReference Make___objRef_global__System_Collections_Generic_IDictionary_string__object_()
        {
            // Same reflective As<TVftbl>() call and first-writer-wins publish as the
            // IObservableMap case.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IDictionary_string__object_, (global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[] { global::WinRT.TypeExtensions.FindVftblType(typeof(global::System.Collections.Generic.IDictionary<string, object>).GetHelperType()) }).Invoke(((global::WinRT.IWinRTObject)this).NativeObject, null), null);
            return ___objRef_global__System_Collections_Generic_IDictionary_string__object_;
        }
        private global::WinRT.IObjectReference _objRef_global__System_Collections_Generic_IDictionary_string__object_ => ___objRef_global__System_Collections_Generic_IDictionary_string__object_ ?? Make___objRef_global__System_Collections_Generic_IDictionary_string__object_();
    }
    sealed partial class PropertySet
    {
        /// <summary>
        /// Cached IEnumerable&lt;KeyValuePair&lt;string, object&gt;&gt; view, used by GetEnumerator
        /// and CopyTo.
        /// </summary>
        private volatile global::WinRT.IObjectReference ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___;
        private global::WinRT.IObjectReference Make___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___()
        {
            // Same reflective As<TVftbl>() call and first-writer-wins publish as the other
            // interface references.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___, (global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[] { global::WinRT.TypeExtensions.FindVftblType(typeof(global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object>>).GetHelperType()) }).Invoke(((global::WinRT.IWinRTObject)this).NativeObject, null), null);
            return ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___;
        }
        private global::WinRT.IObjectReference _objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___ => ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___ ?? Make___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___();
    }
    sealed partial class PropertySet
    {
        /// <summary>
        /// Always null. The class-level ProjectedRuntimeClass attribute names this member.
        /// </summary>
        private global::Windows.Foundation.Collections.IPropertySet _default => null;
    }
    sealed partial class PropertySet : global::Windows.Foundation.Collections.IPropertySet, global::Windows.Foundation.Collections.IObservableMap<string, object>, global::System.Collections.Generic.IDictionary<string, object>, global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, object>>, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object>>, global::System.Collections.IEnumerable, global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.IEquatable<PropertySet>
    {
        /// <summary>
        /// Per-instance cache of string keys mapped to a pointer and managed value pair. Only the
        /// indexer getter, TryGetValue and Contains pass it to the helpers; the setter, Add and
        /// Remove do not.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, (global::System.IntPtr value, object mgValue)> _lookupCache = new global::System.Collections.Generic.Dictionary<string, (global::System.IntPtr, object)>();
        /// <summary>
        /// A null operand is treated as pointer zero, so two nulls compare equal. Two distinct
        /// wrappers around the same native pointer also compare equal.
        /// </summary>
        public static bool operator ==(PropertySet x, PropertySet y) => (x is object ? x.ThisPtr : global::System.IntPtr.Zero) == (y is object ? y.ThisPtr : global::System.IntPtr.Zero);
        public static bool operator !=(PropertySet x, PropertySet y) => !(x == y);
        public bool Equals(PropertySet other) => this == other;
        public override bool Equals(object obj) => obj is PropertySet that && this == that;
        /// <summary>
        /// Hashes the same native pointer that == compares, so objects that compare equal share a
        /// hash code.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        /// <summary>
        /// Returns _inner itself, so the lazy interface references and QueryInterface all start
        /// from the IPropertySet reference.
        /// </summary>
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        /// <summary>
        /// Lazily created cache keyed by runtime type handle, exposed to the WinRT runtime through
        /// IWinRTObject.QueryInterfaceCache.
        /// </summary>
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // If two threads create a dictionary at once, only the first is stored and the other
            // is discarded. Both callers then return the stored one.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();

        /// <summary>
        /// Per-type data store exposed through IWinRTObject.AdditionalTypeData, created on first
        /// access with the same publish pattern.
        /// </summary>
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Every add or remove calls Get_MapChanged with the IObservableMap reference and this
        /// wrapper. Item1 of the returned pair subscribes the handler and Item2 unsubscribes it.
        /// </summary>
        public event global::Windows.Foundation.Collections.MapChangedEventHandler<string, object> MapChanged { add => global::ABI.Windows.Foundation.Collections.IObservableMapMethods<string, object>.Get_MapChanged(_objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_, this).Item1(value); remove => global::ABI.Windows.Foundation.Collections.IObservableMapMethods<string, object>.Get_MapChanged(_objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_, this).Item2(value); }
        /// <summary>
        /// The explicit interface event forwards to the public MapChanged, so both subscription
        /// routes reach the same accessors.
        /// </summary>
        event global::Windows.Foundation.Collections.MapChangedEventHandler<string, object> global::Windows.Foundation.Collections.IObservableMap<string, object>.MapChanged { add => MapChanged += value; remove => MapChanged -= value; }
        /// <summary>
        /// Keys, Values, Count and IsReadOnly each query the native map through the IDictionary
        /// reference on every access; nothing is cached here.
        /// </summary>
        public global::System.Collections.Generic.ICollection<string> Keys => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_Keys(_objRef_global__System_Collections_Generic_IDictionary_string__object_);
        public global::System.Collections.Generic.ICollection<object> Values => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_Values(_objRef_global__System_Collections_Generic_IDictionary_string__object_);
        public int Count => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_Count(_objRef_global__System_Collections_Generic_IDictionary_string__object_);
        public bool IsReadOnly => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_IsReadOnly(_objRef_global__System_Collections_Generic_IDictionary_string__object_);
        /// <summary>
        /// Reads pass _lookupCache to the helper, but writes do not.
        /// </summary>
        public object this[string key] { get => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Indexer_Get(_objRef_global__System_Collections_Generic_IDictionary_string__object_, _lookupCache, key); set => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Indexer_Set(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key, value); }
        public void Add(string key, object value) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Add(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key, value);
        public bool ContainsKey(string key) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.ContainsKey(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key);
        public bool Remove(string key) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Remove(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key);
        /// <summary>
        /// Goes through the same helper and lookup cache as the indexer getter.
        /// </summary>
        public bool TryGetValue(string key, out object value) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.TryGetValue(_objRef_global__System_Collections_Generic_IDictionary_string__object_, _lookupCache, key, out value);
        public void Add(global::System.Collections.Generic.KeyValuePair<string, object> item) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Add(_objRef_global__System_Collections_Generic_IDictionary_string__object_, item);
        public void Clear() => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Clear(_objRef_global__System_Collections_Generic_IDictionary_string__object_);
        public bool Contains(global::System.Collections.Generic.KeyValuePair<string, object> item) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Contains(_objRef_global__System_Collections_Generic_IDictionary_string__object_, _lookupCache, item);
        /// <summary>
        /// Needs both the dictionary view and the enumerable view, so the first call may create
        /// both interface references.
        /// </summary>
        public void CopyTo(global::System.Collections.Generic.KeyValuePair<string, object>[] array, int arrayIndex) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.CopyTo(_objRef_global__System_Collections_Generic_IDictionary_string__object_, _objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___, array, arrayIndex);
        /// <summary>
        /// Explicit implementation for pair removal, kept apart from the public Remove(string)
        /// overload that removes by key.
        /// </summary>
        bool global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, object>>.Remove(global::System.Collections.Generic.KeyValuePair<string, object> item) => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Remove(_objRef_global__System_Collections_Generic_IDictionary_string__object_, item);
        public global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, object>> GetEnumerator() => global::ABI.System.Collections.Generic.IEnumerableMethods<global::System.Collections.Generic.KeyValuePair<string, object>>.GetEnumerator(_objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object___);
        /// <summary>
        /// The non-generic enumerator is the generic one, so both iterate the same native sequence.
        /// </summary>
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Always false, so the first test in GetInterface reduces to the IInspectable comparison.
        /// </summary>
        private bool IsOverridableInterface(global::System.Guid iid) => false;
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out global::System.IntPtr ppv)
        {
            // Zeroed before any early return, so the IInspectable path returns NotHandled with ppv
            // at zero.
            ppv = global::System.IntPtr.Zero;
            // IInspectable is returned as NotHandled, which tells the runtime to answer that query
            // in its default way instead of through the native object.
            if (IsOverridableInterface(iid) || global::WinRT.InterfaceIIDs.IInspectable_IID == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            // Any other IID is queried on the native object. An HRESULT of zero or above counts as
            // success: S_OK (0) gives Handled with the pointer in ppv, while a failure code such
            // as E_NOINTERFACE is negative as an int and falls through.
            if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            // An interface the native object does not expose is reported as NotHandled.
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
    }

}
