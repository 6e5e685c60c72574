/*
 * Exposes a fixed set of named colors as static properties of a Windows Runtime class. Each color
 * is read through a statics interface that is obtained once from the class's activation factory
 * and cached in a static field. Every color getter goes through a lazy accessor for that
 * reference, which builds it on first use with a compare-and-swap, so concurrent first calls all
 * end up sharing one reference. Instances exist only as wrappers over a native object reference,
 * produced by FromAbi or the internal constructor, and their equality and hashing both rest on the
 * native pointer. The remaining members fill in the WinRT object contracts: they lazily create
 * per-instance caches and answer COM interface queries by passing them to the wrapped reference.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using WinRT;

#pragma warning disable 676
#pragma warning disable 1591
#pragma warning disable 0169

namespace Windows.UI
{
    /// <summary>
    /// The attributes name the runtime class, its contract and the minimum Windows platform, so
    /// platform analyzers flag calls from code that is not guarded for that version. Two attributes
    /// point at _default and _inner by their string names, so renaming either member silently
    /// breaks what those attributes refer to. Callers mostly use the static color properties;
    /// instances come only from a native pointer or an object reference.
    /// </summary>
    [WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [ProjectedRuntimeClass("_default")]
    [ObjectReferenceWrapper("_inner")]
    [Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.UniversalApiContract), 65536u)]
    [SupportedOSPlatform("Windows10.0.10240.0")]
    internal sealed class Colors :
        ICustomQueryInterface,
        IWinRTObject,
        IEquatable<Colors>, 
        IDynamicInterfaceCastable
    {
        /// <summary>
        /// Holds the reference for the IColors interface of the wrapped native object. Only the
        /// constructor assigns it, and NativeObject hands it out, so every instance-level interop
        /// path (pointer reads, interface queries) runs through this one reference.
        /// </summary>
        IObjectReference _inner = null;
        /// <summary>
        /// Process-wide reference to the class's statics interface, shared by every color property
        /// and null until the first color is read. It is volatile so a thread that sees it non-null
        /// also sees the reference fully built by the thread that stored it.
        /// </summary>
        private static volatile IObjectReference ___objRef_global__Windows_UI_IColorsStatics;
        /// <summary>
        /// Per-instance dictionaries created on first access by the interface getters further down
        /// rather than in the constructor, so a wrapper that never needs them allocates nothing.
        /// Volatile for the same publish-once pattern used by the statics field.
        /// </summary>
        private volatile ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> _queryInterfaceCache;
        private volatile ConcurrentDictionary<RuntimeTypeHandle, object> _additionalTypeData;
        /// <summary>
        /// Native interface pointer for this wrapper, read from _inner, with NativeObject as the
        /// fallback. ==, Equals and GetHashCode all depend on it, so the value must stay the same
        /// for the life of the wrapper or equal objects would start hashing differently.
        /// </summary>
        private IntPtr ThisPtr { get => _inner?.ThisPtr ?? ((IWinRTObject)this).NativeObject.ThisPtr; }

        /// <summary>
        /// Returns the same reference as _inner under an interface-specific name.
        /// </summary>
        private IObjectReference _objRef_global__Windows_UI_IColors => _inner;
        private IColors _default => null;

        /// <summary>
        /// Asks the activation factory for Colors for its implementation of interface I, which lets
        /// callers reach a factory-level interface by type without holding a Colors instance.
        /// </summary>
        public static I As<I>() => ActivationFactory<Colors>.AsInterface<I>();
        /// <summary>
        /// Builds the statics reference by asking the activation factory for the interface whose
        /// IID is computed from the helper type of IColorsStatics. If two threads race here, both
        /// create a reference but only one is stored.
        /// </summary>
        private static IObjectReference Make___objRef_global__Windows_UI_IColorsStatics()
        {
            // The null comparand means the store happens only while the field is still empty, so
            // an existing reference is never overwritten and a losing thread's freshly created
            // reference is simply dropped.
            Interlocked.CompareExchange(ref ___objRef_global__Windows_UI_IColorsStatics, ActivationFactory<Colors>.As(GuidGenerator.GetIID(typeof(IColorsStatics).GetHelperType())), null);
            // Returning the field rather than the value this thread built is what makes racing
            // callers agree on one shared reference.
            return ___objRef_global__Windows_UI_IColorsStatics;
        }
        /// <summary>
        /// Fast path returns the cached reference, and only reads made while it is still null pay
        /// for the factory lookup. Example: the first read of AliceBlue creates the reference, and
        /// a later read of Black reuses it without touching the factory.
        /// </summary>
        private static IObjectReference _objRef_global__Windows_UI_IColorsStatics => ___objRef_global__Windows_UI_IColorsStatics ?? Make___objRef_global__Windows_UI_IColorsStatics();
        /// <summary>
        /// Each color property from here through YellowGreen passes the shared statics reference to
        /// the getter of the same name in IColorsStaticsMethods and returns the Color it produces.
        /// No Color value is cached in this class, so every read makes that getter call again; code
        /// that reads one color many times in a loop can keep it in a local.
        /// </summary>
        public static Windows.UI.Color AliceBlue => ABI.Windows.UI.IColorsStaticsMethods.get_AliceBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color AntiqueWhite => ABI.Windows.UI.IColorsStaticsMethods.get_AntiqueWhite(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Aqua => ABI.Windows.UI.IColorsStaticsMethods.get_Aqua(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Aquamarine => ABI.Windows.UI.IColorsStaticsMethods.get_Aquamarine(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Azure => ABI.Windows.UI.IColorsStaticsMethods.get_Azure(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Beige => ABI.Windows.UI.IColorsStaticsMethods.get_Beige(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Bisque => ABI.Windows.UI.IColorsStaticsMethods.get_Bisque(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Black => ABI.Windows.UI.IColorsStaticsMethods.get_Black(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color BlanchedAlmond => ABI.Windows.UI.IColorsStaticsMethods.get_BlanchedAlmond(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Blue => ABI.Windows.UI.IColorsStaticsMethods.get_Blue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color BlueViolet => ABI.Windows.UI.IColorsStaticsMethods.get_BlueViolet(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Brown => ABI.Windows.UI.IColorsStaticsMethods.get_Brown(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color BurlyWood => ABI.Windows.UI.IColorsStaticsMethods.get_BurlyWood(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color CadetBlue => ABI.Windows.UI.IColorsStaticsMethods.get_CadetBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Chartreuse => ABI.Windows.UI.IColorsStaticsMethods.get_Chartreuse(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Chocolate => ABI.Windows.UI.IColorsStaticsMethods.get_Chocolate(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Coral => ABI.Windows.UI.IColorsStaticsMethods.get_Coral(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color CornflowerBlue => ABI.Windows.UI.IColorsStaticsMethods.get_CornflowerBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Cornsilk => ABI.Windows.UI.IColorsStaticsMethods.get_Cornsilk(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Crimson => ABI.Windows.UI.IColorsStaticsMethods.get_Crimson(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Cyan => ABI.Windows.UI.IColorsStaticsMethods.get_Cyan(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkBlue => ABI.Windows.UI.IColorsStaticsMethods.get_DarkBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkCyan => ABI.Windows.UI.IColorsStaticsMethods.get_DarkCyan(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkGoldenrod => ABI.Windows.UI.IColorsStaticsMethods.get_DarkGoldenrod(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkGray => ABI.Windows.UI.IColorsStaticsMethods.get_DarkGray(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkGreen => ABI.Windows.UI.IColorsStaticsMethods.get_DarkGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkKhaki => ABI.Windows.UI.IColorsStaticsMethods.get_DarkKhaki(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkMagenta => ABI.Windows.UI.IColorsStaticsMethods.get_DarkMagenta(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkOliveGreen => ABI.Windows.UI.IColorsStaticsMethods.get_DarkOliveGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkOrange => ABI.Windows.UI.IColorsStaticsMethods.get_DarkOrange(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkOrchid => ABI.Windows.UI.IColorsStaticsMethods.get_DarkOrchid(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkRed => ABI.Windows.UI.IColorsStaticsMethods.get_DarkRed(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkSalmon => ABI.Windows.UI.IColorsStaticsMethods.get_DarkSalmon(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkSeaGreen => ABI.Windows.UI.IColorsStaticsMethods.get_DarkSeaGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkSlateBlue => ABI.Windows.UI.IColorsStaticsMethods.get_DarkSlateBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkSlateGray => ABI.Windows.UI.IColorsStaticsMethods.get_DarkSlateGray(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkTurquoise => ABI.Windows.UI.IColorsStaticsMethods.get_DarkTurquoise(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DarkViolet => ABI.Windows.UI.IColorsStaticsMethods.get_DarkViolet(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DeepPink => ABI.Windows.UI.IColorsStaticsMethods.get_DeepPink(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DeepSkyBlue => ABI.Windows.UI.IColorsStaticsMethods.get_DeepSkyBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DimGray => ABI.Windows.UI.IColorsStaticsMethods.get_DimGray(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color DodgerBlue => ABI.Windows.UI.IColorsStaticsMethods.get_DodgerBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Firebrick => ABI.Windows.UI.IColorsStaticsMethods.get_Firebrick(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color FloralWhite => ABI.Windows.UI.IColorsStaticsMethods.get_FloralWhite(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color ForestGreen => ABI.Windows.UI.IColorsStaticsMethods.get_ForestGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Fuchsia => ABI.Windows.UI.IColorsStaticsMethods.get_Fuchsia(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Gainsboro => ABI.Windows.UI.IColorsStaticsMethods.get_Gainsboro(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color GhostWhite => ABI.Windows.UI.IColorsStaticsMethods.get_GhostWhite(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Gold => ABI.Windows.UI.IColorsStaticsMethods.get_Gold(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Goldenrod => ABI.Windows.UI.IColorsStaticsMethods.get_Goldenrod(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Gray => ABI.Windows.UI.IColorsStaticsMethods.get_Gray(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Green => ABI.Windows.UI.IColorsStaticsMethods.get_Green(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color GreenYellow => ABI.Windows.UI.IColorsStaticsMethods.get_GreenYellow(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Honeydew => ABI.Windows.UI.IColorsStaticsMethods.get_Honeydew(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color HotPink => ABI.Windows.UI.IColorsStaticsMethods.get_HotPink(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color IndianRed => ABI.Windows.UI.IColorsStaticsMethods.get_IndianRed(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Indigo => ABI.Windows.UI.IColorsStaticsMethods.get_Indigo(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Ivory => ABI.Windows.UI.IColorsStaticsMethods.get_Ivory(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Khaki => ABI.Windows.UI.IColorsStaticsMethods.get_Khaki(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Lavender => ABI.Windows.UI.IColorsStaticsMethods.get_Lavender(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LavenderBlush => ABI.Windows.UI.IColorsStaticsMethods.get_LavenderBlush(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LawnGreen => ABI.Windows.UI.IColorsStaticsMethods.get_LawnGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LemonChiffon => ABI.Windows.UI.IColorsStaticsMethods.get_LemonChiffon(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightBlue => ABI.Windows.UI.IColorsStaticsMethods.get_LightBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightCoral => ABI.Windows.UI.IColorsStaticsMethods.get_LightCoral(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightCyan => ABI.Windows.UI.IColorsStaticsMethods.get_LightCyan(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightGoldenrodYellow => ABI.Windows.UI.IColorsStaticsMethods.get_LightGoldenrodYellow(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightGray => ABI.Windows.UI.IColorsStaticsMethods.get_LightGray(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightGreen => ABI.Windows.UI.IColorsStaticsMethods.get_LightGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightPink => ABI.Windows.UI.IColorsStaticsMethods.get_LightPink(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightSalmon => ABI.Windows.UI.IColorsStaticsMethods.get_LightSalmon(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightSeaGreen => ABI.Windows.UI.IColorsStaticsMethods.get_LightSeaGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightSkyBlue => ABI.Windows.UI.IColorsStaticsMethods.get_LightSkyBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightSlateGray => ABI.Windows.UI.IColorsStaticsMethods.get_LightSlateGray(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightSteelBlue => ABI.Windows.UI.IColorsStaticsMethods.get_LightSteelBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LightYellow => ABI.Windows.UI.IColorsStaticsMethods.get_LightYellow(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Lime => ABI.Windows.UI.IColorsStaticsMethods.get_Lime(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color LimeGreen => ABI.Windows.UI.IColorsStaticsMethods.get_LimeGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Linen => ABI.Windows.UI.IColorsStaticsMethods.get_Linen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Magenta => ABI.Windows.UI.IColorsStaticsMethods.get_Magenta(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Maroon => ABI.Windows.UI.IColorsStaticsMethods.get_Maroon(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumAquamarine => ABI.Windows.UI.IColorsStaticsMethods.get_MediumAquamarine(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumBlue => ABI.Windows.UI.IColorsStaticsMethods.get_MediumBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumOrchid => ABI.Windows.UI.IColorsStaticsMethods.get_MediumOrchid(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumPurple => ABI.Windows.UI.IColorsStaticsMethods.get_MediumPurple(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumSeaGreen => ABI.Windows.UI.IColorsStaticsMethods.get_MediumSeaGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumSlateBlue => ABI.Windows.UI.IColorsStaticsMethods.get_MediumSlateBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumSpringGreen => ABI.Windows.UI.IColorsStaticsMethods.get_MediumSpringGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumTurquoise => ABI.Windows.UI.IColorsStaticsMethods.get_MediumTurquoise(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MediumVioletRed => ABI.Windows.UI.IColorsStaticsMethods.get_MediumVioletRed(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MidnightBlue => ABI.Windows.UI.IColorsStaticsMethods.get_MidnightBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MintCream => ABI.Windows.UI.IColorsStaticsMethods.get_MintCream(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color MistyRose => ABI.Windows.UI.IColorsStaticsMethods.get_MistyRose(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Moccasin => ABI.Windows.UI.IColorsStaticsMethods.get_Moccasin(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color NavajoWhite => ABI.Windows.UI.IColorsStaticsMethods.get_NavajoWhite(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Navy => ABI.Windows.UI.IColorsStaticsMethods.get_Navy(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color OldLace => ABI.Windows.UI.IColorsStaticsMethods.get_OldLace(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Olive => ABI.Windows.UI.IColorsStaticsMethods.get_Olive(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color OliveDrab => ABI.Windows.UI.IColorsStaticsMethods.get_OliveDrab(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Orange => ABI.Windows.UI.IColorsStaticsMethods.get_Orange(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color OrangeRed => ABI.Windows.UI.IColorsStaticsMethods.get_OrangeRed(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Orchid => ABI.Windows.UI.IColorsStaticsMethods.get_Orchid(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color PaleGoldenrod => ABI.Windows.UI.IColorsStaticsMethods.get_PaleGoldenrod(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color PaleGreen => ABI.Windows.UI.IColorsStaticsMethods.get_PaleGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color PaleTurquoise => ABI.Windows.UI.IColorsStaticsMethods.get_PaleTurquoise(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color PaleVioletRed => ABI.Windows.UI.IColorsStaticsMethods.get_PaleVioletRed(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color PapayaWhip => ABI.Windows.UI.IColorsStaticsMethods.get_PapayaWhip(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color PeachPuff => ABI.Windows.UI.IColorsStaticsMethods.get_PeachPuff(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Peru => ABI.Windows.UI.IColorsStaticsMethods.get_Peru(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Pink => ABI.Windows.UI.IColorsStaticsMethods.get_Pink(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Plum => ABI.Windows.UI.IColorsStaticsMethods.get_Plum(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color PowderBlue => ABI.Windows.UI.IColorsStaticsMethods.get_PowderBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Purple => ABI.Windows.UI.IColorsStaticsMethods.get_Purple(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Red => ABI.Windows.UI.IColorsStaticsMethods.get_Red(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color RosyBrown => ABI.Windows.UI.IColorsStaticsMethods.get_RosyBrown(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color RoyalBlue => ABI.Windows.UI.IColorsStaticsMethods.get_RoyalBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SaddleBrown => ABI.Windows.UI.IColorsStaticsMethods.get_SaddleBrown(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Salmon => ABI.Windows.UI.IColorsStaticsMethods.get_Salmon(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SandyBrown => ABI.Windows.UI.IColorsStaticsMethods.get_SandyBrown(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SeaGreen => ABI.Windows.UI.IColorsStaticsMethods.get_SeaGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SeaShell => ABI.Windows.UI.IColorsStaticsMethods.get_SeaShell(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Sienna => ABI.Windows.UI.IColorsStaticsMethods.get_Sienna(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Silver => ABI.Windows.UI.IColorsStaticsMethods.get_Silver(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SkyBlue => ABI.Windows.UI.IColorsStaticsMethods.get_SkyBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SlateBlue => ABI.Windows.UI.IColorsStaticsMethods.get_SlateBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SlateGray => ABI.Windows.UI.IColorsStaticsMethods.get_SlateGray(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Snow => ABI.Windows.UI.IColorsStaticsMethods.get_Snow(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SpringGreen => ABI.Windows.UI.IColorsStaticsMethods.get_SpringGreen(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color SteelBlue => ABI.Windows.UI.IColorsStaticsMethods.get_SteelBlue(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Tan => ABI.Windows.UI.IColorsStaticsMethods.get_Tan(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Teal => ABI.Windows.UI.IColorsStaticsMethods.get_Teal(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Thistle => ABI.Windows.UI.IColorsStaticsMethods.get_Thistle(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Tomato => ABI.Windows.UI.IColorsStaticsMethods.get_Tomato(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Transparent => ABI.Windows.UI.IColorsStaticsMethods.get_Transparent(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Turquoise => ABI.Windows.UI.IColorsStaticsMethods.get_Turquoise(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Violet => ABI.Windows.UI.IColorsStaticsMethods.get_Violet(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Wheat => ABI.Windows.UI.IColorsStaticsMethods.get_Wheat(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color White => ABI.Windows.UI.IColorsStaticsMethods.get_White(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color WhiteSmoke => ABI.Windows.UI.IColorsStaticsMethods.get_WhiteSmoke(_objRef_global__Windows_UI_IColorsStatics);
        public static Windows.UI.Color Yellow => ABI.Windows.UI.IColorsStaticsMethods.get_Yellow(_objRef_global__Windows_UI_IColorsStatics);
        /// <summary>
        /// Last of the color properties. Each property names its getter directly, so adding a color
        /// needs both a property here and a matching getter in IColorsStaticsMethods.
        /// </summary>
        public static Windows.UI.Color YellowGreen => ABI.Windows.UI.IColorsStaticsMethods.get_YellowGreen(_objRef_global__Windows_UI_IColorsStatics);
        /// <summary>
        /// Turns a raw native pointer into a wrapper, or null for a zero pointer.
        /// </summary>
        public static Colors FromAbi(IntPtr thisPtr)
        {
            // The zero check comes first so a null native pointer yields a null wrapper instead of
            // reaching MarshalInspectable; any other pointer is handed to MarshalInspectable to
            // obtain the Colors object.
            return thisPtr != IntPtr.Zero ? MarshalInspectable<Colors>.FromAbi(thisPtr) : null;
        }
        /// <summary>
        /// Builds a wrapper from an existing object reference. objRef must be non-null, because As
        /// is called on it directly.
        /// </summary>
        internal Colors(WinRT.IObjectReference objRef)
        {
            // _inner keeps the result of converting objRef to the interface whose IID comes from
            // the helper type of IColors, not objRef itself, so ThisPtr reflects that interface's
            // pointer.
            _inner = objRef.As(GuidGenerator.GetIID(typeof(IColors).GetHelperType()));
        }

        /// <summary>
        /// Two wrappers are equal when their native pointers match, with a null operand mapped to
        /// IntPtr.Zero. Example: x and y both null give Zero == Zero, so true; x null and y
        /// wrapping a live object compare Zero against a non-zero pointer, so false. The is object
        /// tests check for null without calling this overloaded == again, which would recurse.
        /// </summary>
        public static bool operator ==(Colors x, Colors y) => ((x is object) ? x.ThisPtr : IntPtr.Zero) == ((y is object) ? y.ThisPtr : IntPtr.Zero);
        /// <summary>
        /// Defined as the negation of == so the two operators can never disagree.
        /// </summary>
        public static bool operator !=(Colors x, Colors y ) => !(x == y);
        /// <summary>
        /// Routes to the pointer comparison, so it agrees with == for every input, including a null
        /// argument.
        /// </summary>
        public bool Equals(Colors other) => this == other;
        /// <summary>
        /// Any argument that is not a Colors, null included, fails the type pattern and gives false
        /// before the pointer comparison runs.
        /// </summary>
        public override bool Equals(object obj) => (obj is Colors that) && this == that;
        /// <summary>
        /// Hashes the same pointer that equality compares, so equal wrappers always produce the
        /// same hash and can serve as dictionary or set keys.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        /// <summary>
        /// Fixed at true for every instance; NativeObject just below supplies the reference this
        /// flag describes.
        /// </summary>
        bool WinRT.IWinRTObject.HasUnwrappableNativeObject { get => true; }
        /// <summary>
        /// Hands out _inner itself, so both the ThisPtr fallback and the delegation in GetInterface
        /// end at the reference the constructor stored.
        /// </summary>
        IObjectReference WinRT.IWinRTObject.NativeObject { get => _inner; }
        /// <summary>
        /// Uses the same publish-once scheme as the statics reference, but for a per-instance
        /// dictionary.
        /// </summary>
        private ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache()
        {
            // A new dictionary is stored only if the field is still null. Re-reading the field
            // afterwards makes racing callers share whichever dictionary won, and the losing
            // allocation is discarded.
            Interlocked.CompareExchange(ref _queryInterfaceCache, new ConcurrentDictionary<RuntimeTypeHandle, IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        /// <summary>
        /// After the first call this returns the existing cache with no allocation; the maker runs
        /// only while the field is null.
        /// </summary>
        ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> IWinRTObject.QueryInterfaceCache { get => _queryInterfaceCache ?? MakeQueryInterfaceCache(); }
        /// <summary>
        /// Mirrors MakeQueryInterfaceCache for the second per-instance dictionary, which is keyed
        /// by type handle and holds arbitrary object values.
        /// </summary>
        private ConcurrentDictionary<RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // Same compare-and-swap with a null comparand, so an existing dictionary is never
            // replaced and every caller returns the stored one.
            Interlocked.CompareExchange(ref _additionalTypeData, new ConcurrentDictionary<RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        /// <summary>
        /// Lazily creates the type-data dictionary on first access, the same way
        /// QueryInterfaceCache does.
        /// </summary>
        ConcurrentDictionary<RuntimeTypeHandle, object> IWinRTObject.AdditionalTypeData { get => _additionalTypeData ?? MakeAdditionalTypeData(); }
        /// <summary>
        /// Returns false for every IID, so no interface is treated as overridable and the first
        /// test in GetInterface comes down to the IInspectable comparison alone.
        /// </summary>
        private bool IsOverridableInterface(Guid iid)
        {
            return false;
        }
        /// <summary>
        /// Answers a COM query for interface iid on behalf of this managed object by declining
        /// IInspectable and passing every other IID to the wrapped native reference.
        /// </summary>
        CustomQueryInterfaceResult ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
        {
            // Cleared first so that both NotHandled exits below that skip TryAs leave the out
            // pointer at zero.
            ppv = IntPtr.Zero;
            // IInspectable is declined here and left to the default handling; any other IID goes
            // on to the wrapped reference.
            if (IsOverridableInterface(iid) || InterfaceIIDs.IInspectable_IID == iid)
            {
                return CustomQueryInterfaceResult.NotHandled;
            }
            // TryAs returns an HRESULT, where a non-negative value means success, so >= 0 accepts
            // both plain success and other success codes, and ppv then carries the interface
            // pointer it produced.
            if (((IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return CustomQueryInterfaceResult.Handled;
            }
            // Reached when the wrapped object rejects the IID; NotHandled lets the runtime
            // continue with its default lookup instead of treating the query as an error.
            return CustomQueryInterfaceResult.NotHandled;
        }
    }
}
