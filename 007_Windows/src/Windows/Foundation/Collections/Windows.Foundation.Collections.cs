/*
 * Wraps native Windows Runtime map objects as .NET dictionaries: StringMap maps strings to
 * strings, and ValueSet maps strings to objects and also implements IPropertySet. Each instance
 * holds one native reference in _inner, which comes either from activating a new native instance
 * or from narrowing a reference passed in from interop code. Every dictionary, enumeration and
 * event member forwards to static helpers in the ABI namespace. Each helper receives an
 * interface-specific reference that is resolved from the native object on first use and then kept
 * in a volatile field. Equality and hashing go by the native pointer, not by contents, and COM
 * query-interface requests are passed to the native object except for IInspectable.
 */
#nullable enable
namespace Windows.Foundation.Collections {
    /// <summary>
    /// The attributes name _inner as the field holding the wrapped reference and _default as the
    /// projected default member. They also tie the class to the FoundationContract and restrict it
    /// to Windows 10 build 10240 or later. The class also implements IDynamicInterfaceCastable, so
    /// the runtime can ask it about interfaces that are not in its declared list.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class StringMap : global::System.Collections.Generic.IDictionary<string, string>, global::Windows.Foundation.Collections.IObservableMap<string, string>, global::System.IEquatable<StringMap>, global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
    {
        /// <summary>
        /// This is the reference every other member starts from. The internal constructor assigns
        /// it, already narrowed to the IDictionary&lt;string, string&gt; interface, and
        /// IWinRTObject.NativeObject returns it.
        /// </summary>
        private global::WinRT.IObjectReference _inner;
        /// <summary>
        /// Stays null until the dictionary members first need it, then holds the reference
        /// published by the Make method below. The field is volatile so a reference stored by one
        /// thread is visible to readers on other threads.
        /// </summary>
        private volatile global::WinRT.IObjectReference ___objRef_global__System_Collections_Generic_IDictionary_string__string_;
        private volatile global::WinRT.IObjectReference ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__;
        private volatile global::WinRT.IObjectReference ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_;
        /// <summary>
        /// Both dictionaries are created on first access through their Make methods and exposed
        /// only through the explicit IWinRTObject properties, keyed by the runtime type handle of
        /// the interface or type.
        /// </summary>
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> _queryInterfaceCache;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;

        /// <summary>
        /// The native interface pointer behind this wrapper. It is used as the object's identity by
        /// ==, GetHashCode and the registration in the public constructor.
        /// </summary>
        private global::System.IntPtr ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;

        /// <summary>
        /// Uses reflection to build IObjectReference.As&lt;TVftbl&gt;(), where TVftbl is the vtable
        /// type of the ABI helper for IDictionary&lt;string, string&gt;, and invokes it on the
        /// native object. CompareExchange stores the result only if the field is still null. If two
        /// threads race, both perform the As call, but only the first result is kept, and the
        /// return statement reads the field so both callers get that stored reference.
        /// </summary>
        private global::WinRT.IObjectReference Make___objRef_global__System_Collections_Generic_IDictionary_string__string_()
        {
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IDictionary_string__string_, (global::WinRT.IObjectReference)((global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[]{global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::System.Collections.Generic.IDictionary<string, string>)))}).Invoke(((global::WinRT.IWinRTObject)(this)).NativeObject, null)), null);
            return ___objRef_global__System_Collections_Generic_IDictionary_string__string_;
        }
        /// <summary>
        /// Fast path: once the field is set, no reflection runs again for this instance.
        /// </summary>
        private global::WinRT.IObjectReference _objRef_global__System_Collections_Generic_IDictionary_string__string_ => ___objRef_global__System_Collections_Generic_IDictionary_string__string_ ?? Make___objRef_global__System_Collections_Generic_IDictionary_string__string_();


        /// <summary>
        /// Same publish-once pattern for the enumeration interface. GetEnumerator and CopyTo are
        /// its only users here.
        /// </summary>
        private global::WinRT.IObjectReference Make___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__()
        {
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__, (global::WinRT.IObjectReference)((global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[]{global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, string>>)))}).Invoke(((global::WinRT.IWinRTObject)(this)).NativeObject, null)), null);
            return ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__;
        }
        private global::WinRT.IObjectReference _objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__ => ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__ ?? Make___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__();


        /// <summary>
        /// Same pattern for the observable-map interface. Only the MapChanged accessors use it.
        /// </summary>
        private global::WinRT.IObjectReference Make___objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_()
        {
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_, (global::WinRT.IObjectReference)((global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[]{global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.Collections.IObservableMap<string, string>)))}).Invoke(((global::WinRT.IWinRTObject)(this)).NativeObject, null)), null);
            return ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_;
        }
        private global::WinRT.IObjectReference _objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_ => ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_ ?? Make___objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_();


        private global::System.Collections.Generic.IDictionary<string, string> _default => null;
        /// <summary>
        /// Activates a new native instance through the activation factory and chains to the
        /// internal constructor, which narrows the reference to the dictionary interface and sets
        /// _inner. The registration and Init calls must come after that chained call, because
        /// ThisPtr and _inner are only available once it has run.
        /// </summary>
        public StringMap() : this(global::WinRT.ActivationFactory<StringMap>.ActivateInstance<global::WinRT.Interop.IUnknownVftbl>())
        {
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer yields null. Any other pointer is resolved to a StringMap by
        /// MarshalInspectable.
        /// </summary>
        public static StringMap FromAbi(global::System.IntPtr thisPtr)
        {
            if(thisPtr == global::System.IntPtr.Zero)
            {
                return null;
            }

            return global::WinRT.MarshalInspectable<StringMap>.FromAbi(thisPtr);
        }

        /// <summary>
        /// A per-instance map from key to a pair of ABI pointer and converted value. It is passed
        /// only to the indexer getter, TryGetValue and Contains; the setter, Add, Remove and Clear
        /// do not receive it. Because it is a field initializer, it runs in the internal
        /// constructor and so exists on both construction paths.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, (global::System.IntPtr abi, string value)> _lookupCache = new global::System.Collections.Generic.Dictionary<string, (global::System.IntPtr abi, string value)>();

        /// <summary>
        /// Narrows objRef to the IID of the IDictionary&lt;string, string&gt; helper type. Every
        /// lazily built interface reference is later derived from the result through NativeObject.
        /// </summary>
        internal StringMap(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::System.Collections.Generic.IDictionary<string, string>))));
        }

        /// <summary>
        /// Compares native pointers, with null treated as IntPtr.Zero. Two null operands are
        /// therefore equal. Two wrappers created for the same native object compare equal even
        /// though they are distinct .NET objects. Two maps with identical entries but different
        /// native objects compare unequal.
        /// </summary>
        public static bool operator ==(StringMap x, StringMap y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(StringMap x, StringMap y) => !(x == y);
        public bool Equals(StringMap other) => this == other;
        public override bool Equals(object obj) => obj is StringMap that && this == that;
        /// <summary>
        /// Hashes the same pointer that == compares, so equal wrappers produce equal hash codes.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        /// <summary>
        /// Publishes a new ConcurrentDictionary only if none exists yet. A dictionary created by a
        /// thread that loses the race is dropped, and the field's value is returned.
        /// </summary>
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Each access calls the helper again; this class does not cache the returned key
        /// collection.
        /// </summary>
        public global::System.Collections.Generic.ICollection<string> Keys => global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.get_Keys(_objRef_global__System_Collections_Generic_IDictionary_string__string_);

        public global::System.Collections.Generic.ICollection<string> Values => global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.get_Values(_objRef_global__System_Collections_Generic_IDictionary_string__string_);

        /// <summary>
        /// Read from the native object on every access, so it reflects changes made through any
        /// other reference to the same map.
        /// </summary>
        public int Count => global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.get_Count(_objRef_global__System_Collections_Generic_IDictionary_string__string_);

        public bool IsReadOnly => global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.get_IsReadOnly(_objRef_global__System_Collections_Generic_IDictionary_string__string_);

        /// <summary>
        /// Only the getter passes _lookupCache; the setter sends the key and value straight to the
        /// helper.
        /// </summary>
        public string this[string key]
        {
            get => global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Indexer_Get(_objRef_global__System_Collections_Generic_IDictionary_string__string_,_lookupCache, key);
            set => global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Indexer_Set(_objRef_global__System_Collections_Generic_IDictionary_string__string_, key, value);
        }



        /// <summary>
        /// Adding through the key-value overload and through the KeyValuePair overload both go to
        /// the same dictionary reference.
        /// </summary>
        public void Add(string key, string value)
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Add(_objRef_global__System_Collections_Generic_IDictionary_string__string_, key, value);
        }


        public bool ContainsKey(string key)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.ContainsKey(_objRef_global__System_Collections_Generic_IDictionary_string__string_, key);
        }

        public bool Remove(string key)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Remove(_objRef_global__System_Collections_Generic_IDictionary_string__string_, key);
        }

        /// <summary>
        /// Shares _lookupCache with the indexer getter and Contains.
        /// </summary>
        public bool TryGetValue(string key, out string value)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.TryGetValue(_objRef_global__System_Collections_Generic_IDictionary_string__string_, _lookupCache, key, out value);
        }

        public void Add(global::System.Collections.Generic.KeyValuePair<string, string> item)
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Add(_objRef_global__System_Collections_Generic_IDictionary_string__string_, item);
        }

        public void Clear()
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Clear(_objRef_global__System_Collections_Generic_IDictionary_string__string_);
        }

        /// <summary>
        /// Matches a whole key-value pair using the shared lookup cache. ContainsKey, by contrast,
        /// checks only the key.
        /// </summary>
        public bool Contains(global::System.Collections.Generic.KeyValuePair<string, string> item)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Contains(_objRef_global__System_Collections_Generic_IDictionary_string__string_, _lookupCache, item);
        }

        /// <summary>
        /// Passes both the dictionary reference and the enumeration reference, so this call may
        /// cause both lazy references to be resolved.
        /// </summary>
        public void CopyTo(global::System.Collections.Generic.KeyValuePair<string, string>[] array, int arrayIndex)
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.CopyTo(_objRef_global__System_Collections_Generic_IDictionary_string__string_, _objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__, array, arrayIndex);
        }

        /// <summary>
        /// Reachable only through an ICollection&lt;KeyValuePair&lt;string, string&gt;&gt; cast.
        /// This is the pair form, distinct from Remove(string).
        /// </summary>
        bool global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, string>>.Remove(global::System.Collections.Generic.KeyValuePair<string, string> item)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, string>.Remove(_objRef_global__System_Collections_Generic_IDictionary_string__string_, item);
        }

        /// <summary>
        /// Enumeration goes through the IEnumerable reference, not the dictionary reference.
        /// </summary>
        public global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, string>> GetEnumerator()
        {
            return global::ABI.System.Collections.Generic.IEnumerableMethods<global::System.Collections.Generic.KeyValuePair<string, string>>.GetEnumerator(_objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__string__);
        }

        /// <summary>
        /// The non-generic form returns the generic enumerator, so both forms walk the same native
        /// sequence.
        /// </summary>
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        /// <summary>
        /// Get_MapChanged is called on every add or remove and returns a pair of delegates: Item1
        /// subscribes the handler and Item2 unsubscribes it. This wrapper is passed in as the
        /// event's owner.
        /// </summary>
        public event global::Windows.Foundation.Collections.MapChangedEventHandler<string, string> MapChanged { add => global::ABI.Windows.Foundation.Collections.IObservableMapMethods<string, string>.Get_MapChanged(_objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_, this).Item1(value); remove => global::ABI.Windows.Foundation.Collections.IObservableMapMethods<string, string>.Get_MapChanged(_objRef_global__Windows_Foundation_Collections_IObservableMap_string__string_, this).Item2(value); }

        /// <summary>
        /// The interface event forwards to the public event, so subscribing through either route
        /// reaches the same native registration.
        /// </summary>
        event global::Windows.Foundation.Collections.MapChangedEventHandler<string, string> global::Windows.Foundation.Collections.IObservableMap<string, string>.MapChanged { add => MapChanged += value; remove => MapChanged -= value; }
        /// <summary>
        /// Returns false for every IID, so in GetInterface the first test comes down to the
        /// IInspectable comparison alone.
        /// </summary>
        private bool IsOverridableInterface(global::System.Guid iid)
        {
            return false;
        }
        /// <summary>
        /// ppv is set to zero first so the IInspectable exit returns a zero pointer. IInspectable
        /// is left NotHandled so the runtime's default handling answers it. Any other IID goes to
        /// TryAs on the native object, and a non-negative HRESULT, which is COM's success range,
        /// returns Handled with the pointer TryAs produced.
        /// </summary>
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out global::System.IntPtr ppv)
        {
            ppv = global::System.IntPtr.Zero;
            if (IsOverridableInterface(iid) || global::WinRT.InterfaceIIDs.IInspectable_IID == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            else if(((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }

            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
    }
}
namespace Windows.Foundation.Collections {
    /// <summary>
    /// ValueSet follows the same design as StringMap with object values, and additionally
    /// implements IPropertySet. Its _inner is narrowed to IPropertySet rather than to the
    /// dictionary interface, so the dictionary, enumeration and observable-map references are all
    /// obtained lazily.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class ValueSet : global::Windows.Foundation.Collections.IObservableMap<string, object>, global::System.Collections.Generic.IDictionary<string, object>, global::Windows.Foundation.Collections.IPropertySet, global::System.IEquatable<ValueSet>, global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
    {
        /// <summary>
        /// The reference is narrowed to IPropertySet by the internal constructor and returned by
        /// NativeObject.
        /// </summary>
        private global::WinRT.IObjectReference _inner;
        /// <summary>
        /// The three cached interface references start null and are each filled once by their Make
        /// methods.
        /// </summary>
        private volatile global::WinRT.IObjectReference ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_;
        private volatile global::WinRT.IObjectReference ___objRef_global__System_Collections_Generic_IDictionary_string__object_;
        private volatile global::WinRT.IObjectReference ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> _queryInterfaceCache;
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;

        private global::System.IntPtr ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        /// <summary>
        /// The IPropertySet reference needs no lazy lookup because _inner was already narrowed to
        /// that interface at construction.
        /// </summary>
        private global::WinRT.IObjectReference _objRef_global__Windows_Foundation_Collections_IPropertySet => _inner;

        /// <summary>
        /// Resolves the observable-map interface for string-to-object maps. Only the MapChanged
        /// accessors use it.
        /// </summary>
        private global::WinRT.IObjectReference Make___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_()
        {
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_, (global::WinRT.IObjectReference)((global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[]{global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.Collections.IObservableMap<string, object>)))}).Invoke(((global::WinRT.IWinRTObject)(this)).NativeObject, null)), null);
            return ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_;
        }
        private global::WinRT.IObjectReference _objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_ => ___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_ ?? Make___objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_();


        /// <summary>
        /// Resolves the IDictionary&lt;string, object&gt; interface that the dictionary members
        /// forward to, using the same reflection and CompareExchange steps as StringMap.
        /// </summary>
        private global::WinRT.IObjectReference Make___objRef_global__System_Collections_Generic_IDictionary_string__object_()
        {
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IDictionary_string__object_, (global::WinRT.IObjectReference)((global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[]{global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::System.Collections.Generic.IDictionary<string, object>)))}).Invoke(((global::WinRT.IWinRTObject)(this)).NativeObject, null)), null);
            return ___objRef_global__System_Collections_Generic_IDictionary_string__object_;
        }
        private global::WinRT.IObjectReference _objRef_global__System_Collections_Generic_IDictionary_string__object_ => ___objRef_global__System_Collections_Generic_IDictionary_string__object_ ?? Make___objRef_global__System_Collections_Generic_IDictionary_string__object_();


        /// <summary>
        /// Resolves the enumeration interface used by GetEnumerator and CopyTo.
        /// </summary>
        private global::WinRT.IObjectReference Make___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__()
        {
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__, (global::WinRT.IObjectReference)((global::WinRT.IObjectReference)typeof(global::WinRT.IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[]{global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object>>)))}).Invoke(((global::WinRT.IWinRTObject)(this)).NativeObject, null)), null);
            return ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__;
        }
        private global::WinRT.IObjectReference _objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__ => ___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__ ?? Make___objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__();
        private global::Windows.Foundation.Collections.IPropertySet _default => null;
        /// <summary>
        /// Activates a new native instance. The chained constructor narrows it to IPropertySet, and
        /// only after that can ThisPtr be read for registration.
        /// </summary>
        public ValueSet() : this(global::WinRT.ActivationFactory<ValueSet>.ActivateInstance<global::WinRT.Interop.IUnknownVftbl>())
        {
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer yields null; any other pointer is resolved to a ValueSet through
        /// MarshalInspectable.
        /// </summary>
        public static ValueSet FromAbi(global::System.IntPtr thisPtr)
        {
            if(thisPtr == global::System.IntPtr.Zero)
            {
                return null;
            }

            return global::WinRT.MarshalInspectable<ValueSet>.FromAbi(thisPtr);
        }

        /// <summary>
        /// Caches looked-up entries as pairs of ABI pointer and object value. It is shared by the
        /// indexer getter, TryGetValue and Contains.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, (global::System.IntPtr abi, object value)> _lookupCache = new global::System.Collections.Generic.Dictionary<string, (global::System.IntPtr abi, object value)>();

        /// <summary>
        /// Uses the IID of the IPropertySet helper type, unlike StringMap, which uses the
        /// IDictionary helper's IID.
        /// </summary>
        internal ValueSet(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.Collections.IPropertySet))));
        }

        /// <summary>
        /// Identity is the native pointer, with null treated as zero, so equality never compares
        /// stored keys or values.
        /// </summary>
        public static bool operator ==(ValueSet x, ValueSet y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(ValueSet x, ValueSet y) => !(x == y);
        public bool Equals(ValueSet other) => this == other;
        public override bool Equals(object obj) => obj is ValueSet that && this == that;
        public override int GetHashCode() => ThisPtr.GetHashCode();
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Each add or remove fetches the subscribe and unsubscribe pair again and invokes Item1 or
        /// Item2 respectively, with this wrapper as owner.
        /// </summary>
        public event global::Windows.Foundation.Collections.MapChangedEventHandler<string, object> MapChanged { add => global::ABI.Windows.Foundation.Collections.IObservableMapMethods<string, object>.Get_MapChanged(_objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_, this).Item1(value); remove => global::ABI.Windows.Foundation.Collections.IObservableMapMethods<string, object>.Get_MapChanged(_objRef_global__Windows_Foundation_Collections_IObservableMap_string__object_, this).Item2(value); }

        /// <summary>
        /// Routes the interface event to the public one so both paths reach the same subscription.
        /// </summary>
        event global::Windows.Foundation.Collections.MapChangedEventHandler<string, object> global::Windows.Foundation.Collections.IObservableMap<string, object>.MapChanged { add => MapChanged += value; remove => MapChanged -= value; }

        /// <summary>
        /// Keys and Values are fetched through the helper on each access. Values are typed as
        /// object, so callers must cast them.
        /// </summary>
        public global::System.Collections.Generic.ICollection<string> Keys => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_Keys(_objRef_global__System_Collections_Generic_IDictionary_string__object_);

        public global::System.Collections.Generic.ICollection<object> Values => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_Values(_objRef_global__System_Collections_Generic_IDictionary_string__object_);

        /// <summary>
        /// Count and IsReadOnly are read from the native map on every call.
        /// </summary>
        public int Count => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_Count(_objRef_global__System_Collections_Generic_IDictionary_string__object_);

        public bool IsReadOnly => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.get_IsReadOnly(_objRef_global__System_Collections_Generic_IDictionary_string__object_);

        /// <summary>
        /// The getter consults _lookupCache through the helper. The setter hands any object value
        /// directly to the helper for conversion.
        /// </summary>
        public object this[string key]
        {
            get => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Indexer_Get(_objRef_global__System_Collections_Generic_IDictionary_string__object_,_lookupCache, key);
            set => global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Indexer_Set(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key, value);
        }



        public void Add(string key, object value)
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Add(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key, value);
        }


        public bool ContainsKey(string key)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.ContainsKey(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key);
        }

        public bool Remove(string key)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Remove(_objRef_global__System_Collections_Generic_IDictionary_string__object_, key);
        }

        /// <summary>
        /// Shares the lookup cache with the indexer getter and Contains. The out value is typed as
        /// object.
        /// </summary>
        public bool TryGetValue(string key, out object value)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.TryGetValue(_objRef_global__System_Collections_Generic_IDictionary_string__object_, _lookupCache, key, out value);
        }

        public void Add(global::System.Collections.Generic.KeyValuePair<string, object> item)
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Add(_objRef_global__System_Collections_Generic_IDictionary_string__object_, item);
        }

        public void Clear()
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Clear(_objRef_global__System_Collections_Generic_IDictionary_string__object_);
        }

        public bool Contains(global::System.Collections.Generic.KeyValuePair<string, object> item)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Contains(_objRef_global__System_Collections_Generic_IDictionary_string__object_, _lookupCache, item);
        }

        /// <summary>
        /// Needs both the dictionary and enumeration references, so either one may be resolved
        /// during the call.
        /// </summary>
        public void CopyTo(global::System.Collections.Generic.KeyValuePair<string, object>[] array, int arrayIndex)
        {
            global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.CopyTo(_objRef_global__System_Collections_Generic_IDictionary_string__object_, _objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__, array, arrayIndex);
        }

        /// <summary>
        /// The pair form of Remove, reachable only through the ICollection interface.
        /// </summary>
        bool global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, object>>.Remove(global::System.Collections.Generic.KeyValuePair<string, object> item)
        {
            return global::ABI.System.Collections.Generic.IDictionaryMethods<string, object>.Remove(_objRef_global__System_Collections_Generic_IDictionary_string__object_, item);
        }

        public global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, object>> GetEnumerator()
        {
            return global::ABI.System.Collections.Generic.IEnumerableMethods<global::System.Collections.Generic.KeyValuePair<string, object>>.GetEnumerator(_objRef_global__System_Collections_Generic_IEnumerable_global__System_Collections_Generic_KeyValuePair_string__object__);
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Always returns false, so only the IInspectable IID skips the native lookup in
        /// GetInterface.
        /// </summary>
        private bool IsOverridableInterface(global::System.Guid iid)
        {
            return false;
        }
        /// <summary>
        /// Leaves IInspectable to the runtime. For other IIDs it asks the native object through
        /// TryAs and reports Handled when the HRESULT is non-negative.
        /// </summary>
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out global::System.IntPtr ppv)
        {
            ppv = global::System.IntPtr.Zero;
            if (IsOverridableInterface(iid) || global::WinRT.InterfaceIIDs.IInspectable_IID == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            else if(((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }

            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
    }
}
