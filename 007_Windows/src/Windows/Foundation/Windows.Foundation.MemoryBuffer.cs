/*
 * Wraps native Windows Runtime objects for C#. MemoryBuffer holds a reference to a native buffer
 * and sends its calls through that reference. GuidHelper and PropertyValue are static classes that
 * send each call to a statics interface, which they get from their own activation factory.
 * MemoryBuffer's public constructor gets a native instance from a nested singleton factory and
 * keeps it in _inner, which CreateReference, equality, hashing, Dispose and interface queries then
 * read. Each lazily created cache or interface reference is installed with
 * Interlocked.CompareExchange, so threads that race on first use all end up with the same stored
 * object.
 */
using System;
using WinRT;
using ABI.Windows.Foundation;

namespace Windows.Foundation
{
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.UniversalApiContract), 65536u)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::WinRT.ProjectedRuntimeClass("_default")]
    internal sealed partial class MemoryBuffer : global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.ICustomQueryInterface, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::Windows.Foundation.IMemoryBuffer, global::System.IDisposable, global::System.IEquatable<MemoryBuffer>
    {
        /// <summary>
        /// The native reference for the IMemoryBuffer interface. Both constructors assign it, and
        /// ThisPtr, NativeObject, CreateReference and the IDisposable wrapper all read it, so every
        /// other member depends on it being set.
        /// </summary>
        private global::WinRT.IObjectReference _inner;

        /// <summary>
        /// Passes _inner to the ABI helper, so the returned reference object comes from the native
        /// buffer and not from any managed state.
        /// </summary>
        public global::Windows.Foundation.IMemoryBufferReference CreateReference()
        {
            return ABI.Windows.Foundation.IMemoryBufferMethods.CreateReference(_inner);
        }

        /// <summary>
        /// Creates a new native buffer of the requested capacity through the shared factory
        /// instance, then wraps and registers it.
        /// </summary>
        public MemoryBuffer(uint capacity) {
            {
                // The factory returns a raw ABI pointer to the new instance, and the lines below
                // convert it into an object reference.
                var _thisPtr = _IMemoryBufferFactory.Instance.Create(capacity);
                try {
                    // The finally block disposes the raw pointer whether this wrapping succeeds or
                    // throws, so _inner is the only handle this object keeps afterwards.
                    this._inner = ComWrappersSupport.GetObjectReferenceForInterface(_thisPtr);
                }
                finally {
                    WinRT.MarshalInspectable<object>.DisposeAbi(_thisPtr);
                }
            }
            // Registration reads ThisPtr, which comes from _inner, so this step must run after the
            // try block has assigned _inner.
            ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer yields null without calling the marshaler. Any other pointer is handed to
        /// MarshalInspectable to produce the managed wrapper.
        /// </summary>
        public static global::Windows.Foundation.MemoryBuffer FromAbi(global::System.IntPtr thisPtr)
        {
            if (thisPtr == global::System.IntPtr.Zero)
                return null;
            
            return MarshalInspectable<global::Windows.Foundation.MemoryBuffer>.FromAbi(thisPtr);
        }

        /// <summary>
        /// Converts an existing reference to the IMemoryBuffer IID, which is taken from the
        /// interface's helper type. Unlike the public constructor, it does not create a native
        /// object and does not call the registration or init helpers.
        /// </summary>
        internal MemoryBuffer(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(WinRT.GuidGenerator.GetIID(typeof(global::Windows.Foundation.IMemoryBuffer).GetHelperType()));
        }

        /// <summary>
        /// Identity is the native pointer, and a null operand counts as IntPtr.Zero. Two nulls
        /// compare equal (Zero == Zero). Two wrappers over the same native pointer compare equal
        /// even if they are different managed objects.
        /// </summary>
        public static bool operator ==(MemoryBuffer x, MemoryBuffer y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(MemoryBuffer x, MemoryBuffer y) => !(x == y);
        /// <summary>
        /// Both Equals overloads defer to the operator, so they agree with == on null and on
        /// pointer identity.
        /// </summary>
        public bool Equals(MemoryBuffer other) => this == other;
        public override bool Equals(object obj) => obj is MemoryBuffer that && this == that;
        /// <summary>
        /// Hashes the same pointer that equality compares, so instances that compare equal produce
        /// the same hash code.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;

        /// <summary>
        /// Backs IWinRTObject.QueryInterfaceCache. The field stays null until the property is first
        /// read, and volatile makes a stored dictionary visible to other threads.
        /// </summary>
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;

        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // A new dictionary is stored only if the field is still null. If two threads race,
            // both build one, but only the first is stored, and reading the field back gives both
            // threads that winner.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        /// <summary>
        /// Reads the existing cache and only falls into MakeQueryInterfaceCache while the field is
        /// still null.
        /// </summary>
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();

        /// <summary>
        /// Backs IWinRTObject.AdditionalTypeData and follows the same lazy, race-tolerant creation
        /// as the query interface cache.
        /// </summary>
        private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;

        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Same compare-and-swap install as above. A dictionary that loses the race is dropped,
            // and the stored one is returned.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// The native pointer used for equality, hashing and registration. NativeObject returns
        /// _inner in this class, so both branches of the ?? read the same reference.
        /// </summary>
        private global::System.IntPtr ThisPtr => _inner?.ThisPtr ?? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__Windows_Foundation_IMemoryBuffer => _inner;
        private global::Windows.Foundation.IMemoryBuffer _default => null;
        /// <summary>
        /// Calls made through the IMemoryBuffer interface reach the same ABI call as the public
        /// CreateReference.
        /// </summary>
        global::Windows.Foundation.IMemoryBufferReference global::Windows.Foundation.IMemoryBuffer.CreateReference() => CreateReference();
        /// <summary>
        /// Holds the IDisposable wrapper over the native object. It is built on the first Dispose
        /// call, not at construction.
        /// </summary>
        private volatile global::System.IDisposable _lazy_global__System_IDisposable;

        private global::System.IDisposable Make__lazy_global__System_IDisposable()
        {
            // Wraps _inner as a single-interface object for System.IDisposable and installs it
            // only if no wrapper has been stored yet, so concurrent first callers share one
            // wrapper.
            global::System.Threading.Interlocked.CompareExchange(ref _lazy_global__System_IDisposable, new global::WinRT.SingleInterfaceOptimizedObject(typeof(global::System.IDisposable), _inner ?? ((global::WinRT.IWinRTObject)this).NativeObject), null);
            return _lazy_global__System_IDisposable;
        }

        /// <summary>
        /// The unused InterfaceTag parameter only selects this overload. The method returns the
        /// cached wrapper or builds it.
        /// </summary>
        private global::System.IDisposable AsInternal(InterfaceTag<global::System.IDisposable> _) => _lazy_global__System_IDisposable ?? Make__lazy_global__System_IDisposable();
        /// <summary>
        /// Disposal goes through the lazily built IDisposable wrapper over the native reference,
        /// not through any managed cleanup in this class.
        /// </summary>
        public void Dispose() => ((global::System.IDisposable)AsInternal(default)).Dispose();

        /// <summary>
        /// Returns false for every IID, so the first check in GetInterface comes down to the
        /// IInspectable comparison alone.
        /// </summary>
        bool IsOverridableInterface(in Guid iid)
        {
            return false;
        }

        /// <summary>
        /// Answers COM interface queries made on this managed object by asking the native object.
        /// </summary>
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
        {
            // ppv is cleared first, so both NotHandled results return a zero pointer.
            ppv = IntPtr.Zero;
            // IInspectable is left as NotHandled, so the runtime's default handling answers it
            // rather than the native object.
            if (IsOverridableInterface(iid) || iid == InterfaceIIDs.IInspectable_IID)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            
            // Any non-negative HRESULT from TryAs counts as success (for example 0 or 1), and ppv
            // then holds the pointer TryAs produced. A negative HRESULT means the native object
            // lacks the interface, so the query falls through to NotHandled.
            if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }

        internal sealed partial class _IMemoryBufferFactory : global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
        {
            /// <summary>
            /// The MemoryBuffer activation factory, cast to the IMemoryBufferFactory IID. It is set
            /// once in the constructor and read by ThisPtr and NativeObject.
            /// </summary>
            private global::WinRT.IObjectReference _obj;

            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> _queryInterfaceCache;

            private volatile global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> _additionalTypeData;

            private nint ThisPtr => _obj.ThisPtr;

            /// <summary>
            /// Looks up the activation factory for MemoryBuffer and converts it to the factory
            /// interface, whose IID comes from the helper type.
            /// </summary>
            public _IMemoryBufferFactory()
            {
                _obj = ActivationFactory<global::Windows.Foundation.MemoryBuffer>.As(WinRT.GuidGenerator.GetIID(typeof(global::Windows.Foundation.IMemoryBufferFactory).GetHelperType()));
            }

            /// <summary>
            /// Created during the nested type's static initialization, so the factory lookup runs
            /// once and every MemoryBuffer construction shares it. An exception in the constructor
            /// would surface as a TypeInitializationException when Instance is first accessed.
            /// </summary>
            private static _IMemoryBufferFactory _instance = new();
            internal static _IMemoryBufferFactory Instance => _instance;
            
            global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _obj;
            /// <summary>
            /// Returns false, whereas MemoryBuffer returns true for the same property.
            /// </summary>
            bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => false;

            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
            {
                // Same single-winner lazy install as in MemoryBuffer. Only the first stored
                // dictionary is ever returned.
                global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
                return _queryInterfaceCache;
            }
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
            {
                // Same pattern for the factory's additional type data.
                global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
                return _additionalTypeData;
            }
            global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();
        }
    }

    /// <summary>
    /// Each static member calls the native GuidHelper statics through an interface reference that
    /// is fetched from _factory on first use and cached afterwards.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.UniversalApiContract), 458752u)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.17763.0")]
    internal static class GuidHelper
    {
        /// <summary>
        /// Null until a static member first needs the statics interface. volatile lets a reference
        /// stored by one thread be seen by others.
        /// </summary>
        private static volatile global::WinRT.IObjectReference ___objRef_global__Windows_Foundation_IGuidHelperStatics;

        /// <summary>
        /// Asks the activation factory directly for any interface I, without going through the
        /// cached statics reference.
        /// </summary>
        public static I As<I>()
        {
            return _factory.AsInterface<I>();
        }

        private static global::WinRT.IObjectReference Make___objRef_global__Windows_Foundation_IGuidHelperStatics()
        {
            // Converts the factory to the statics IID and stores the result only if no reference
            // is cached yet. Every caller returns the stored reference, even one that lost the
            // race.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__Windows_Foundation_IGuidHelperStatics, _factory._As(WinRT.GuidGenerator.GetIID(typeof(global::Windows.Foundation.IGuidHelperStatics).GetHelperType())), null);
            return ___objRef_global__Windows_Foundation_IGuidHelperStatics;
        }
        private static global::WinRT.IObjectReference _objRef_global__Windows_Foundation_IGuidHelperStatics => ___objRef_global__Windows_Foundation_IGuidHelperStatics ?? Make___objRef_global__Windows_Foundation_IGuidHelperStatics();
        /// <summary>
        /// Assigned during static initialization, before any method body here runs, so the lazy
        /// getters can use it.
        /// </summary>
        internal static global::WinRT.BaseActivationFactory _factory = new global::WinRT.BaseActivationFactory("Windows.Foundation", "Windows.Foundation.GuidHelper");
        /// <summary>
        /// The new GUID is generated by the native statics and returned as a System.Guid.
        /// </summary>
        public static global::System.Guid CreateNewGuid()
        {
            return ABI.Windows.Foundation.IGuidHelperStaticsMethods.CreateNewGuid(_objRef_global__Windows_Foundation_IGuidHelperStatics);
        } 
        /// <summary>
        /// Passes both values by readonly reference, and the native statics decide equality, not
        /// Guid.Equals.
        /// </summary>
        public static bool Equals(in global::System.Guid target, in global::System.Guid value)
        {
            return ABI.Windows.Foundation.IGuidHelperStaticsMethods.Equals(_objRef_global__Windows_Foundation_IGuidHelperStatics, in target, in value);
        } 
        /// <summary>
        /// Nothing is cached here, so every read of the property makes a new native call through
        /// the statics reference.
        /// </summary>
        public static global::System.Guid Empty
        {
            get
            {
                return ABI.Windows.Foundation.IGuidHelperStaticsMethods.get_Empty(_objRef_global__Windows_Foundation_IGuidHelperStatics);
            }
        }
    }

    /// <summary>
    /// Each Create method hands a single value or an array to the native PropertyValue statics and
    /// returns the resulting native object as System.Object.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    internal static class PropertyValue
    {
        /// <summary>
        /// Caches the statics interface reference after the first Create call, following the same
        /// pattern as GuidHelper.
        /// </summary>
        private static volatile global::WinRT.IObjectReference ___objRef_global__Windows_Foundation_IPropertyValueStatics;

        /// <summary>
        /// Asks the activation factory directly for any interface I, without going through the
        /// cached statics reference.
        /// </summary>
        public static I As<I>()
        {
            return _factory.AsInterface<I>();
        }

        private static global::WinRT.IObjectReference Make___objRef_global__Windows_Foundation_IPropertyValueStatics()
        {
            // Stores the converted reference only if the field is still null, so all threads share
            // the first one stored.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__Windows_Foundation_IPropertyValueStatics, _factory._As(WinRT.GuidGenerator.GetIID(typeof(global::Windows.Foundation.IPropertyValueStatics).GetHelperType())), null);
            return ___objRef_global__Windows_Foundation_IPropertyValueStatics;
        }
        private static global::WinRT.IObjectReference _objRef_global__Windows_Foundation_IPropertyValueStatics => ___objRef_global__Windows_Foundation_IPropertyValueStatics ?? Make___objRef_global__Windows_Foundation_IPropertyValueStatics();
        /// <summary>
        /// Takes no value and returns the native object built by the statics for the empty case.
        /// </summary>
        public static global::System.Object CreateEmpty()
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateEmpty(_objRef_global__Windows_Foundation_IPropertyValueStatics);
        } 
        public static global::System.Object CreateUInt8(byte value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt8(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateInt16(short value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInt16(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateUInt16(ushort value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt16(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateInt32(int value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInt32(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateUInt32(uint value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt32(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateInt64(long value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInt64(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateUInt64(ulong value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt64(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateSingle(float value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateSingle(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateDouble(double value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateDouble(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateChar16(char value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateChar16(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateBoolean(bool value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateBoolean(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        /// <summary>
        /// The string is passed to the ABI helper as given, so its marshaling, including a null
        /// argument, is handled there.
        /// </summary>
        public static global::System.Object CreateString(string value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateString(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        /// <summary>
        /// Passes an arbitrary managed object to the statics, and the ABI helper marshals it before
        /// the native call.
        /// </summary>
        public static global::System.Object CreateInspectable(global::System.Object value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInspectable(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateGuid(global::System.Guid value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateGuid(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        }
        /// <summary>
        /// DateTimeOffset and TimeSpan values, here and in their array forms below, are converted
        /// by the ABI helper, not by this class.
        /// </summary>
        public static global::System.Object CreateDateTime(global::System.DateTimeOffset value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateDateTime(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateTimeSpan(global::System.TimeSpan value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateTimeSpan(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreatePoint(global::Windows.Foundation.Point value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreatePoint(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateSize(global::Windows.Foundation.Size value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateSize(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateRect(global::Windows.Foundation.Rect value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateRect(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        /// <summary>
        /// The array overloads pass the whole managed array to the ABI helper, which marshals it
        /// for the native call. Element conversion happens there, not here.
        /// </summary>
        public static global::System.Object CreateUInt8Array(byte[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt8Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateInt16Array(short[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInt16Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateUInt16Array(ushort[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt16Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateInt32Array(int[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInt32Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateUInt32Array(uint[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt32Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateInt64Array(long[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInt64Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateUInt64Array(ulong[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateUInt64Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateSingleArray(float[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateSingleArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateDoubleArray(double[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateDoubleArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateChar16Array(char[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateChar16Array(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateBooleanArray(bool[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateBooleanArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateStringArray(string[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateStringArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        /// <summary>
        /// Each element is a managed object that the ABI helper marshals along with the array.
        /// </summary>
        public static global::System.Object CreateInspectableArray(global::System.Object[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateInspectableArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateGuidArray(global::System.Guid[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateGuidArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateDateTimeArray(global::System.DateTimeOffset[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateDateTimeArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateTimeSpanArray(global::System.TimeSpan[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateTimeSpanArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreatePointArray(global::Windows.Foundation.Point[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreatePointArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateSizeArray(global::Windows.Foundation.Size[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateSizeArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        public static global::System.Object CreateRectArray(global::Windows.Foundation.Rect[] value)
        {
            return ABI.Windows.Foundation.IPropertyValueStaticsMethods.CreateRectArray(_objRef_global__Windows_Foundation_IPropertyValueStatics, value);
        } 
        /// <summary>
        /// Assigned during static initialization, before any Create method or As&lt;I&gt; can reach
        /// the factory.
        /// </summary>
        internal static global::WinRT.BaseActivationFactory _factory = new global::WinRT.BaseActivationFactory("Windows.Foundation", "Windows.Foundation.PropertyValue");
    }
}
