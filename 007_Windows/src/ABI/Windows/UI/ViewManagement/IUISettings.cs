/*
 * Exposes managed implementations of the Windows UI settings interfaces to native WinRT callers,
 * and connects the settings change events of projected objects to their native sources. Each
 * Do_Abi_get_* method is an unmanaged stdcall entry point. It resolves the native this pointer to
 * the managed object through ComWrappersSupport.FindObject, reads one property, writes it through
 * an out pointer, and turns any exception into an HRESULT. The *Methods static classes serve the
 * other direction: they lazily create one EventSource per projected object, so that managed add
 * and remove calls reach the native event through AddAbiDelegate. The interfaces keep
 * per-implementation EventRegistrationTokenTable maps, so a native remove call carrying a token
 * can find the managed handler that token stands for.
 */
#pragma warning disable 0169 // The field 'xxx' is never used
#pragma warning disable 0649 // Field 'xxx' is never assigned to, and will always have its default value
namespace ABI.Windows.UI.ViewManagement
{
    /// <summary>
    /// The Guid attribute gives this ABI interface the identity of the native interface it mirrors,
    /// so the value has to match the IID that native callers query for.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("85361600-1C63-4627-BCB1-3A89E0BC9C55")]
    internal interface IUISettings : global::Windows.UI.ViewManagement.IUISettings
    {
        /// <summary>
        /// Static IntPtr meant to hold this interface's vtable pointer for the ABI-to-projection
        /// entry points; because it is static on the interface, it is shared by every
        /// implementation rather than held per object.
        /// </summary>
        public static global::System.IntPtr AbiToProjectionVftablePtr;

        // HandPreference
        // Do_Abi_get_HandPreference_0
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_HandPreference_0(global::System.IntPtr thisPtr, global::Windows.UI.ViewManagement.HandPreference* value)
        {
            // The property is read into this local first, so the out pointer is written only after
            // the getter returns; if the getter throws, the caller keeps the default that the next
            // line writes.
            global::Windows.UI.ViewManagement.HandPreference __value = default;
            *(global::Windows.UI.ViewManagement.HandPreference*)value = default;
            // Everything that can throw stays inside the try, because an exception must not unwind
            // out of an UnmanagedCallersOnly method into native code; here it is turned into an
            // HRESULT instead.
            try
            {
                // FindObject maps the native this pointer back to the managed object implementing
                // the projected interface; reading the property is then an ordinary managed
                // interface call.
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).HandPreference;
                *(global::Windows.UI.ViewManagement.HandPreference*)value = __value;

            }
            catch (global::System.Exception __exception__)
            {
                // SetErrorInfo records the exception as error information for the native caller
                // before the code is returned, so the caller can get details beyond the bare
                // HRESULT.
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                // Returns the HRESULT mapped from the exception; the caller then sees a failure
                // code and, at *value, the default written before the try.
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            // 0 is S_OK, which is returned only after the property was read and stored through the
            // pointer.
            return 0;
        }

        // MessageDuration
        // Do_Abi_get_MessageDuration_5
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_MessageDuration_5(global::System.IntPtr thisPtr, uint* value)
        {
            // Same flow as the HandPreference getter, but the payload is a 32-bit unsigned value,
            // copied bit for bit to the caller's buffer.
            uint __value = default;
            *(uint*)value = default;
            try
            {
                // The managed uint needs no conversion, because its layout matches the native
                // uint32 the pointer refers to.
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).MessageDuration;
                *(uint*)value = __value;

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        // AnimationsEnabled
        // Do_Abi_get_AnimationsEnabled_6
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_AnimationsEnabled_6(global::System.IntPtr thisPtr, byte* value)
        {
            // The managed bool is kept here and written to the byte buffer as 1 or 0, because the
            // ABI carries booleans as one byte; true arrives as 1 and false as 0.
            bool __value = default;
            *value = default;
            try
            {
                // A throwing getter leaves *value at the 0 written above, so the native side never
                // sees a partially formed boolean.
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).AnimationsEnabled;
                *value = (byte)(__value ? 1 : 0);

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        // CaretBrowsingEnabled
        // Do_Abi_get_CaretBrowsingEnabled_7
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_CaretBrowsingEnabled_7(global::System.IntPtr thisPtr, byte* value)
        {
            // Boolean getter with the same byte marshaling as AnimationsEnabled: the managed
            // result is narrowed to 1 or 0 before it crosses the boundary.
            bool __value = default;
            *value = default;
            try
            {
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).CaretBrowsingEnabled;
                *value = (byte)(__value ? 1 : 0);

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        // CaretBlinkRate
        // Do_Abi_get_CaretBlinkRate_8
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_CaretBlinkRate_8(global::System.IntPtr thisPtr, uint* value)
        {
            // Another 32-bit unsigned getter; the value is passed through unchanged, with no
            // scaling or unit conversion in this layer.
            uint __value = default;
            *(uint*)value = default;
            try
            {
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).CaretBlinkRate;
                *(uint*)value = __value;

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        // CaretWidth
        // Do_Abi_get_CaretWidth_9
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_CaretWidth_9(global::System.IntPtr thisPtr, uint* value)
        {
            // Same pattern as CaretBlinkRate: default first, then the managed value is read and
            // copied through the pointer.
            uint __value = default;
            *(uint*)value = default;
            try
            {
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).CaretWidth;
                *(uint*)value = __value;

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        // DoubleClickTime
        // Do_Abi_get_DoubleClickTime_10
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_DoubleClickTime_10(global::System.IntPtr thisPtr, uint* value)
        {
            // Unsigned 32-bit getter; any failure inside FindObject or the property read takes the
            // SetErrorInfo path and returns that HRESULT.
            uint __value = default;
            *(uint*)value = default;
            try
            {
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).DoubleClickTime;
                *(uint*)value = __value;

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        // MouseHoverTime
        // Do_Abi_get_MouseHoverTime_11
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_MouseHoverTime_11(global::System.IntPtr thisPtr, uint* value)
        {
            // Last getter of this interface, with the same zero-then-copy pattern, so a failure
            // leaves *value at 0.
            uint __value = default;
            *(uint*)value = default;
            try
            {
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings>(thisPtr).MouseHoverTime;
                *(uint*)value = __value;

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

    }
    /// <summary>
    /// Backs the managed TextScaleFactorChanged event on projected objects. Each object gets one
    /// EventSource, created on first use and reused after that, which subscribes to the native
    /// event through AddAbiDelegate.
    /// </summary>
    internal static class IUISettings2Methods
    {
        /// <summary>
        /// Keyed by the projected object. A ConditionalWeakTable does not keep its keys alive and
        /// drops an entry once its key is collected. volatile makes the lazily published table
        /// visible to all threads.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _TextScaleFactorChanged = null;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> MakeTextScaleFactorChangedTable()
        {
            // CompareExchange installs the new table only while the field is still null; if
            // another thread got there first, this new table is discarded, so all callers end up
            // sharing one table.
            global::System.Threading.Interlocked.CompareExchange(ref _TextScaleFactorChanged, new global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>>(), null);
            // Reads the field again instead of returning the local instance; this is what makes a
            // thread that lost the race return the winner's table.
            return _TextScaleFactorChanged;
        }
        /// <summary>
        /// On the fast path the field is simply read; only the first access, or a race on it, goes
        /// through the creation method.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _TextScaleFactorChanged_ => _TextScaleFactorChanged ?? MakeTextScaleFactorChangedTable();
        /// <summary>
        /// GetValue runs the factory only when _thisObj has no entry yet, so repeated calls for the
        /// same object return the same EventSource and therefore the same addHandler and
        /// removeHandler pair. The table key is _thisObj, while the native subscription goes
        /// through _obj.
        /// </summary>
        public static (global::System.Action<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> addHandler, global::System.Action<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> removeHandler) Get_TextScaleFactorChanged(global::WinRT.IObjectReference _obj, object _thisObj) => _TextScaleFactorChanged_.GetValue(_thisObj, (key) => {
            // ThisPtr is read once, when the EventSource is created, and captured by the subscribe
            // delegate, so every later native subscription for this object uses that same pointer.
            var ThisPtr = _obj.ThisPtr;
            // The delegate passed to EventSource receives the native pointer of the handler
            // delegate and forwards it, together with the captured interface pointer, to
            // AddAbiDelegate, which performs the native add.
            return new global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>(_obj,
               (delegateInteropPtr) => global::ABI.Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>.AddAbiDelegate(ThisPtr, delegateInteropPtr));
        }).EventActions;
    }
    /// <summary>
    /// Guid: BAD82401-2721-44F9-BB91-2BB228BE442F
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("BAD82401-2721-44F9-BB91-2BB228BE442F")]
    internal interface IUISettings2 : global::Windows.UI.ViewManagement.IUISettings2
    {
        /// <summary>
        /// Static vtable pointer slot for IUISettings2, shared across all implementations like the
        /// one on IUISettings.
        /// </summary>
        public static global::System.IntPtr AbiToProjectionVftablePtr;

        // TextScaleFactor
        // Do_Abi_get_TextScaleFactor_0
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_TextScaleFactor_0(global::System.IntPtr thisPtr, double* value)
        {
            // The scale factor is a double and is copied to the caller unchanged; *value is zeroed
            // first, so a failure leaves 0.0 in the caller's buffer.
            double __value = default;
            *(double*)value = default;
            try
            {
                // FindObject is typed to IUISettings2 here, so the object behind thisPtr must
                // implement that interface for the read to succeed; otherwise the exception
                // becomes the returned HRESULT.
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings2>(thisPtr).TextScaleFactor;
                *(double*)value = __value;

            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        /// <summary>
        /// Maps each managed implementation to the tokens handed out to native subscribers of
        /// TextScaleFactorChanged, and to the handlers those tokens stand for; weak keys let an
        /// implementation be collected together with its token table.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings2, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _TextScaleFactorChanged = null;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings2, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> MakeTextScaleFactorChangedTable()
        {
            // Same publish-once pattern as in the Methods class: only the first non-null table
            // written to the field survives a race.
            global::System.Threading.Interlocked.CompareExchange(ref _TextScaleFactorChanged, new global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings2, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>>(), null);
            return _TextScaleFactorChanged;
        }
        /// <summary>
        /// Lazy accessor for the token tables; every remove call goes through it, so the table
        /// exists before any lookup.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings2, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _TextScaleFactorChanged_TokenTables => _TextScaleFactorChanged ?? MakeTextScaleFactorChangedTable();
        // TextScaleFactorChanged
        // Do_Abi_remove_TextScaleFactorChanged_2
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_remove_TextScaleFactorChanged_2(global::System.IntPtr thisPtr, global::WinRT.EventRegistrationToken cookie)
        {
            // Unlike the getters, the catch here returns the exception's own HResult without
            // calling SetErrorInfo first.
            try
            {
                // Resolves the managed implementation; the token table is looked up with this
                // exact instance as the key.
                global::Windows.UI.ViewManagement.IUISettings2 __this = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings2>(thisPtr);
                global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> __table;
                global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object> __handler;
                // Removal goes ahead only when the object was found, a token table exists for it
                // and that table still holds the cookie; RemoveEventHandler takes the token out of
                // the table and returns the handler registered with it. If any check fails,
                // nothing is unsubscribed and the call still returns 0, so removing the same token
                // twice changes nothing the second time.
                if (__this is not null && _TextScaleFactorChanged_TokenTables.TryGetValue(__this, out __table) && __table.RemoveEventHandler(cookie, out __handler))
                {
                    // The handler comes from the table rather than from the caller, so the managed
                    // event is unsubscribed with the same delegate instance that was added, which
                    // delegate removal needs in order to find a match.
                    __this.TextScaleFactorChanged -= __handler;
                }
                // Reached both after a real removal and when the token was unknown; native callers
                // cannot tell these cases apart from the result.
                return 0;
            }
            catch (global::System.Exception __exception__)
            {
                // The HResult of the exception is returned as it is; for example, an exception
                // thrown by the managed remove accessor surfaces as that exception's HResult.
                return __exception__.HResult;
            }
        }
    }
    /// <summary>
    /// Managed-side event plumbing for ColorValuesChanged, built the same way as the
    /// TextScaleFactorChanged class: one lazily created EventSource per projected object.
    /// </summary>
    internal static class IUISettings3Methods
    {
        /// <summary>
        /// Weak table from the projected object to its ColorValuesChanged EventSource; volatile so
        /// the lazily set table is seen by every thread.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _ColorValuesChanged = null;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> MakeColorValuesChangedTable()
        {
            // Publishes a table only if none exists yet; a losing thread's table is discarded and
            // never used.
            global::System.Threading.Interlocked.CompareExchange(ref _ColorValuesChanged, new global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>>(), null);
            // Returning the field, not the new instance, gives every racing caller the one
            // published table.
            return _ColorValuesChanged;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _ColorValuesChanged_ => _ColorValuesChanged ?? MakeColorValuesChangedTable();
        /// <summary>
        /// A second call for the same _thisObj finds the existing entry and returns the same add
        /// and remove actions, so handlers attached at different times share one native
        /// subscription source.
        /// </summary>
        public static (global::System.Action<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> addHandler, global::System.Action<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> removeHandler) Get_ColorValuesChanged(global::WinRT.IObjectReference _obj, object _thisObj) => _ColorValuesChanged_.GetValue(_thisObj, (key) => {
            // The interface pointer is captured when the EventSource is created; later
            // subscriptions go through this captured value.
            var ThisPtr = _obj.ThisPtr;
            // Subscribing forwards the handler's native delegate pointer and the captured
            // interface pointer to AddAbiDelegate.
            return new global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>(_obj,
               (delegateInteropPtr) => global::ABI.Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>.AddAbiDelegate(ThisPtr, delegateInteropPtr));
        }).EventActions;
    }
    /// <summary>
    /// Guid: 03021BE4-5254-4781-8194-5168F7D06D7B
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("03021BE4-5254-4781-8194-5168F7D06D7B")]
    internal interface IUISettings3 : global::Windows.UI.ViewManagement.IUISettings3
    {
        /// <summary>
        /// Vtable pointer slot for IUISettings3; no property getters follow for this interface,
        /// only event removal.
        /// </summary>
        public static global::System.IntPtr AbiToProjectionVftablePtr;

        /// <summary>
        /// Per-implementation token tables for ColorValuesChanged, weakly keyed so they do not keep
        /// an implementation alive.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings3, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _ColorValuesChanged = null;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings3, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> MakeColorValuesChangedTable()
        {
            // First writer wins: CompareExchange leaves an existing table untouched and drops the
            // new one.
            global::System.Threading.Interlocked.CompareExchange(ref _ColorValuesChanged, new global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings3, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>>(), null);
            return _ColorValuesChanged;
        }
        /// <summary>
        /// Ensures a table exists before a remove call tries to look up a token.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings3, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _ColorValuesChanged_TokenTables => _ColorValuesChanged ?? MakeColorValuesChangedTable();
        // ColorValuesChanged
        // Do_Abi_remove_ColorValuesChanged_2
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_remove_ColorValuesChanged_2(global::System.IntPtr thisPtr, global::WinRT.EventRegistrationToken cookie)
        {
            // Catch returns the exception's HResult directly, as in the TextScaleFactorChanged
            // remove entry point.
            try
            {
                // The cookie is meaningful only in the token table of this particular
                // implementation.
                global::Windows.UI.ViewManagement.IUISettings3 __this = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings3>(thisPtr);
                global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> __table;
                global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object> __handler;
                // All three checks must succeed before anything is unsubscribed; an unknown cookie
                // or an object without a table ends as a no-op that still returns 0.
                if (__this is not null && _ColorValuesChanged_TokenTables.TryGetValue(__this, out __table) && __table.RemoveEventHandler(cookie, out __handler))
                {
                    // Detaches the exact delegate stored under the cookie, so the managed event no
                    // longer calls a handler the native side has released.
                    __this.ColorValuesChanged -= __handler;
                }
                // Success covers both an actual removal and a cookie that matched nothing.
                return 0;
            }
            catch (global::System.Exception __exception__)
            {
                // Any failure while resolving the object or running the managed remove accessor is
                // reported through the exception's HResult.
                return __exception__.HResult;
            }
        }
    }
    /// <summary>
    /// Managed-side event plumbing for AdvancedEffectsEnabledChanged, with the same lazy per-object
    /// EventSource scheme as the other *Methods classes.
    /// </summary>
    internal static class IUISettings4Methods
    {
        /// <summary>
        /// Weak table from the projected object to its AdvancedEffectsEnabledChanged EventSource;
        /// volatile for cross-thread visibility of the lazy table.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _AdvancedEffectsEnabledChanged = null;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> MakeAdvancedEffectsEnabledChangedTable()
        {
            // Installs a table only while the field is null; concurrent first callers converge on
            // whichever table was stored first.
            global::System.Threading.Interlocked.CompareExchange(ref _AdvancedEffectsEnabledChanged, new global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>>(), null);
            return _AdvancedEffectsEnabledChanged;
        }
        /// <summary>
        /// Skips creation once the table is published.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _AdvancedEffectsEnabledChanged_ => _AdvancedEffectsEnabledChanged ?? MakeAdvancedEffectsEnabledChangedTable();
        /// <summary>
        /// Returns the cached add and remove actions for _thisObj, creating its EventSource only
        /// the first time that object is seen.
        /// </summary>
        public static (global::System.Action<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> addHandler, global::System.Action<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> removeHandler) Get_AdvancedEffectsEnabledChanged(global::WinRT.IObjectReference _obj, object _thisObj) => _AdvancedEffectsEnabledChanged_.GetValue(_thisObj, (key) => {
            // Captured once per object, so every native add for this object targets the same
            // interface pointer.
            var ThisPtr = _obj.ThisPtr;
            // The handler's native delegate pointer and the captured interface pointer are handed
            // to AddAbiDelegate to perform the native subscription.
            return new global::WinRT.EventSource<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>(_obj,
               (delegateInteropPtr) => global::ABI.Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>.AddAbiDelegate(ThisPtr, delegateInteropPtr));
        }).EventActions;
    }
    /// <summary>
    /// Identifies the native IUISettings4 interface, which this ABI interface mirrors.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("52BB3002-919B-4D6B-9B78-8DD66FF4B93B")]
    internal interface IUISettings4 : global::Windows.UI.ViewManagement.IUISettings4
    {
        /// <summary>
        /// Static vtable pointer slot for IUISettings4, shared across all implementations.
        /// </summary>
        public static global::System.IntPtr AbiToProjectionVftablePtr;

        // AdvancedEffectsEnabled
        // Do_Abi_get_AdvancedEffectsEnabled_0
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_get_AdvancedEffectsEnabled_0(global::System.IntPtr thisPtr, byte* value)
        {
            // Bool getter using the same byte encoding as AnimationsEnabled: 1 for true, 0 for
            // false, and 0 left in place on failure.
            bool __value = default;
            *value = default;
            try
            {
                // FindObject is typed to IUISettings4, so this entry point needs a managed object
                // implementing that interface behind thisPtr.
                __value = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings4>(thisPtr).AdvancedEffectsEnabled;
                *value = (byte)(__value ? 1 : 0);

            }
            catch (global::System.Exception __exception__)
            {
                // Error information is recorded before returning, matching the other getters and
                // unlike the remove entry points.
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            // S_OK, returned once the byte at *value holds the converted result.
            return 0;
        }

        /// <summary>
        /// Per-implementation token tables for AdvancedEffectsEnabledChanged, mapping native tokens
        /// back to the managed handlers.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings4, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _AdvancedEffectsEnabledChanged = null;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings4, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> MakeAdvancedEffectsEnabledChangedTable()
        {
            // Same race handling as the other token tables: only one table is ever published.
            global::System.Threading.Interlocked.CompareExchange(ref _AdvancedEffectsEnabledChanged, new global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings4, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>>(), null);
            return _AdvancedEffectsEnabledChanged;
        }
        /// <summary>
        /// Every remove lookup goes through this accessor, so the table always exists before it is
        /// read.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<global::Windows.UI.ViewManagement.IUISettings4, global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>>> _AdvancedEffectsEnabledChanged_TokenTables => _AdvancedEffectsEnabledChanged ?? MakeAdvancedEffectsEnabledChangedTable();
        // AdvancedEffectsEnabledChanged
        // Do_Abi_remove_AdvancedEffectsEnabledChanged_2
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_remove_AdvancedEffectsEnabledChanged_2(global::System.IntPtr thisPtr, global::WinRT.EventRegistrationToken cookie)
        {
            // As in the other remove entry points, the catch returns the HResult without setting
            // error info.
            try
            {
                // Resolves the implementation whose token table holds the cookie.
                global::Windows.UI.ViewManagement.IUISettings4 __this = global::WinRT.ComWrappersSupport.FindObject<global::Windows.UI.ViewManagement.IUISettings4>(thisPtr);
                global::WinRT.EventRegistrationTokenTable<global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object>> __table;
                global::Windows.Foundation.TypedEventHandler<global::Windows.UI.ViewManagement.UISettings, object> __handler;
                // Only a found object with a table that still contains the cookie leads to an
                // unsubscribe; RemoveEventHandler also drops the token, so a repeated remove of it
                // matches nothing.
                if (__this is not null && _AdvancedEffectsEnabledChanged_TokenTables.TryGetValue(__this, out __table) && __table.RemoveEventHandler(cookie, out __handler))
                {
                    // Unsubscribes the stored delegate instance, the only one that can match the
                    // handler that was added.
                    __this.AdvancedEffectsEnabledChanged -= __handler;
                }
                // Returns 0 both after a removal and when nothing matched.
                return 0;
            }
            catch (global::System.Exception __exception__)
            {
                // Exceptions from the lookup or from the managed remove accessor surface here as
                // the exception's HResult.
                return __exception__.HResult;
            }
        }
    }
}
