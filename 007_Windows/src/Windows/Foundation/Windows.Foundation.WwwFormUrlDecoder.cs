/*
 * Wraps a native Windows Runtime object that parses a URL query string into a read-only list of
 * name/value entries. The public constructor asks a shared factory singleton to create the native
 * object, wraps the returned pointer in _inner, disposes the raw pointer and then registers the
 * wrapper. The internal constructor instead adopts an existing reference. Members then forward to
 * native code: name lookup goes through _inner, while Count, the indexer and enumeration use list
 * and enumerable references that are created lazily on first use. Equality and hashing go by
 * native pointer, not content.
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
    internal sealed partial class WwwFormUrlDecoder : global::System.Collections.Generic.IReadOnlyList<global::Windows.Foundation.IWwwFormUrlDecoderEntry>, global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.IEquatable<WwwFormUrlDecoder>
    {
        /// <summary>
        /// _inner is the only stored native reference; ThisPtr, NativeObject and the runtime-class
        /// reference all read it.
        /// </summary>
        private IObjectReference _inner = null;
        private IntPtr ThisPtr => _inner == null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private IObjectReference _objRef_global__Windows_Foundation_IWwwFormUrlDecoderRuntimeClass => _inner;
        /// <summary>
        /// Cached native list view. It stays null until the first Count or indexer read.
        /// </summary>
        private volatile IObjectReference ___objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_;

        private IObjectReference Make___objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_()
        {
            // Builds IObjectReference.As<T> by reflection, where T is the vtable type of the list
            // helper, and queries the native object for that interface. The result is stored only
            // if the field is still null. If two threads race, the loser's reference is discarded
            // and both get the stored one.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_, ((IObjectReference)typeof(IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[] { global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::System.Collections.Generic.IReadOnlyList<global::Windows.Foundation.IWwwFormUrlDecoderEntry>))) }).Invoke(((global::WinRT.IWinRTObject)this).NativeObject, null)), null);
            return ___objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_;
        }

        /// <summary>
        /// Reads the volatile field first, so every call after the first skips the creation path.
        /// </summary>
        private IObjectReference _objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_ => ___objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_ ?? Make___objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_();

        private volatile IObjectReference ___objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_;

        private IObjectReference Make___objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_()
        {
            // Same lazy, first-writer-wins pattern, here for the enumerable interface used by
            // GetEnumerator.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_, ((IObjectReference)typeof(IObjectReference).GetMethod("As", global::System.Type.EmptyTypes).MakeGenericMethod(new global::System.Type[] { global::WinRT.TypeExtensions.FindVftblType(global::WinRT.TypeExtensions.GetHelperType(typeof(global::System.Collections.Generic.IEnumerable<global::Windows.Foundation.IWwwFormUrlDecoderEntry>))) }).Invoke(((global::WinRT.IWinRTObject)this).NativeObject, null)), null);
            return ___objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_;
        }

        private IObjectReference _objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_ => ___objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_ ?? Make___objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_();

        /// <summary>
        /// Always null; the ProjectedRuntimeClass attribute refers to it only by name.
        /// </summary>
        private global::Windows.Foundation.IWwwFormUrlDecoderRuntimeClass _default => null;

        public WwwFormUrlDecoder(string query)
        {
            // The factory returns a new native pointer that this constructor must dispose. A
            // failing HRESULT throws before _inner is assigned.
            IntPtr ptr = _IWwwFormUrlDecoderRuntimeClassFactory.Instance.CreateWwwFormUrlDecoder(query);
            try
            {
                _inner = global::WinRT.ComWrappersSupport.GetObjectReferenceForInterface(ptr);
            }
            finally
            {
                // Runs in finally, so DisposeAbi is called on the raw pointer whether or not
                // wrapping succeeded. After this the object is reached through _inner.
                global::WinRT.MarshalInspectable<object>.DisposeAbi(ptr);
            }
            // ThisPtr reads _inner, so registration must come after the assignment above.
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer maps to null. Any other pointer is handed to MarshalInspectable instead
        /// of going through a constructor.
        /// </summary>
        public static global::Windows.Foundation.WwwFormUrlDecoder FromAbi(global::System.IntPtr thisPtr)
        => (thisPtr == global::System.IntPtr.Zero) ? null : global::WinRT.MarshalInspectable<global::Windows.Foundation.WwwFormUrlDecoder>.FromAbi(thisPtr);

        internal WwwFormUrlDecoder(IObjectReference objRef)
        {
            // Keeps the runtime-class interface view of the given reference. Unlike the public
            // constructor, it does no ComWrappers registration.
            _inner = objRef.As(global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.IWwwFormUrlDecoderRuntimeClass))));
        }

        /// <summary>
        /// A null side becomes IntPtr.Zero, so two nulls compare equal. Two distinct wrappers
        /// around the same native pointer are also equal.
        /// </summary>
        public static bool operator ==(global::Windows.Foundation.WwwFormUrlDecoder x, global::Windows.Foundation.WwwFormUrlDecoder y) => (x is null ? IntPtr.Zero : x.ThisPtr) == (y is null ? IntPtr.Zero : y.ThisPtr);
        public static bool operator !=(global::Windows.Foundation.WwwFormUrlDecoder x, global::Windows.Foundation.WwwFormUrlDecoder y) => !(x == y);
        public bool Equals(global::Windows.Foundation.WwwFormUrlDecoder other) => this == other;
        public override bool Equals(object obj) => obj is WwwFormUrlDecoder other && this == other;
        /// <summary>
        /// Hashes the same pointer that == compares, so equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;
        /// <summary>
        /// The decoder reports true here, while the nested factory reports false.
        /// </summary>
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Creates the per-interface cache on first request. CompareExchange keeps whichever
            // dictionary was stored first, so concurrent callers end up sharing one.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();

        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Same first-writer-wins creation as the query-interface cache.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>Returns the value of the entry whose name matches <paramref name="name" />, if present.</summary>
        public string GetFirstValueByName(string name)
        {
            // Goes through _inner, the runtime-class interface, not the list reference.
            return global::ABI.Windows.Foundation.IWwwFormUrlDecoderRuntimeClassMethods.GetFirstValueByName(_objRef_global__Windows_Foundation_IWwwFormUrlDecoderRuntimeClass, name);
        }
        public int Count
        {
            // Every read calls into native code; the count is not cached on the managed side.
            get => global::ABI.System.Collections.Generic.IReadOnlyListMethods<Windows.Foundation.IWwwFormUrlDecoderEntry>.get_Count(_objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_);
        }

        /// <summary>
        /// IndexerName changes the indexer's metadata name from Item to ReadOnlyListItem; C#
        /// callers still write this[index].
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("ReadOnlyListItem")]
        public global::Windows.Foundation.IWwwFormUrlDecoderEntry this[int index]
        {
            // The index is passed straight to native code, with no bounds check on the managed
            // side.
            get => global::ABI.System.Collections.Generic.IReadOnlyListMethods<Windows.Foundation.IWwwFormUrlDecoderEntry>.Indexer_Get(_objRef_global__System_Collections_Generic_IReadOnlyList_IWwwFormUrlDecoderEntry_, index);
        }

        public global::System.Collections.Generic.IEnumerator<global::Windows.Foundation.IWwwFormUrlDecoderEntry> GetEnumerator()
        {
            // The first enumeration triggers creation of the lazy enumerable reference.
            return global::ABI.System.Collections.Generic.IEnumerableMethods<Windows.Foundation.IWwwFormUrlDecoderEntry>.GetEnumerator(_objRef_global__System_Collections_Generic_IEnumerable_IWwwFormUrlDecoderEntry_);
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        private bool IsOverridableInterface(global::System.Guid iid)
        {
            // Always false, so only the IInspectable test in GetInterface turns a request away
            // early.
            return false;
        }

        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out IntPtr ppv)
        {
            // Set first so that the early return leaves ppv zero.
            ppv = IntPtr.Zero;
            // For IInspectable, NotHandled makes the runtime answer the query itself instead of
            // forwarding it to the native object.
            if (IsOverridableInterface(iid) || global::WinRT.InterfaceIIDs.IInspectable_IID == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            // Any other IID is forwarded to the native object. An HRESULT of zero or above means
            // success, and ppv then holds the interface.
            if(((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }

        // Explicit interface impl for interface inherited from another projected interface.
        global::Windows.Foundation.IWwwFormUrlDecoderEntry global::System.Collections.Generic.IReadOnlyList<global::Windows.Foundation.IWwwFormUrlDecoderEntry>.this[int index] => this[index];
        internal sealed partial class _IWwwFormUrlDecoderRuntimeClassFactory : global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
        {
            /// <summary>
            /// _obj holds the activation-factory reference, and the two dictionaries are created
            /// lazily like the decoder's. ThisPtr reads _obj directly, with no null fallback.
            /// </summary>
            private global::WinRT.IObjectReference _obj; private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache; private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData; private global::System.IntPtr ThisPtr => _obj.ThisPtr;
            public _IWwwFormUrlDecoderRuntimeClassFactory()
            {
                // Gets the WwwFormUrlDecoder activation factory as the factory interface that
                // carries the creation method.
                _obj = global::WinRT.ActivationFactory<global::Windows.Foundation.WwwFormUrlDecoder>.As(global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::Windows.Foundation.IWwwFormUrlDecoderRuntimeClassFactory))));
            }
            /// <summary>
            /// Created once, when the nested class is initialized, and shared by every call to the
            /// public decoder constructor.
            /// </summary>
            private static readonly _IWwwFormUrlDecoderRuntimeClassFactory _instance = new WwwFormUrlDecoder._IWwwFormUrlDecoderRuntimeClassFactory();
            internal static _IWwwFormUrlDecoderRuntimeClassFactory Instance => _instance;
            global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _obj;
            bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => false;
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
            {
                global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
                return _queryInterfaceCache;
            }
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => this._queryInterfaceCache ?? MakeQueryInterfaceCache();
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
            {
                global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
                return _additionalTypeData;
            }
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => this._additionalTypeData ?? MakeAdditionalTypeData();
            public unsafe global::System.IntPtr CreateWwwFormUrlDecoder(string query)
            {
                // Prepares the query string for a pinned pass; the fixed block keeps its memory
                // from moving while native code runs.
                global::WinRT.MarshalString.Pinnable __query = new(query);
                global::System.IntPtr __retval = default;
                fixed (void* ___query = __query)
                {
                    // Slot 6 is the first method after the three IUnknown and three IInspectable
                    // slots. It receives this, the string handle and the address of __retval. A
                    // failure HRESULT is turned into an exception.
                    global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr*, int>**)ThisPtr)[6](ThisPtr, global::WinRT.MarshalString.GetAbi(ref __query), &__retval));
                }
                // The caller owns the returned pointer; the public decoder constructor disposes it
                // in its finally block.
                return __retval;
            }
        }
    }
}
