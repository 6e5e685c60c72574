/*
 * Declares Windows Runtime metadata attributes as internal, sealed .NET attribute classes. Every
 * constructor has an empty body and keeps none of its arguments, so a value passed at a use site
 * survives only in metadata, where CustomAttributeData can read it. The public fields MethodName,
 * amount, Version and version are the only state an instance can hold, and they are set as named
 * arguments. Every class carries WindowsRuntimeType, ContractVersion and a SupportedOSPlatform
 * build floor, and every class except PlatformAttribute also has an AttributeUsage that fixes its
 * targets and whether it may repeat.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using WinRT;
using static System.Runtime.InteropServices.ComTypes.IBindCtx;

namespace Windows.Foundation.Metadata
{
    /// <summary>
    /// Class-only, once per class. ContractVersion 262144u equals 4 × 65536, and WinRT contract
    /// versions keep the major number in the upper 16 bits. So this entry and the other 262144u
    /// ones read as FoundationContract 4, while 65536u reads as 1; build 19041 is the declared
    /// floor.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.19041.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 262144u)]
    internal sealed class FastAbiAttribute : global::System.Attribute
    {
        /// <summary>
        /// The three overloads differ only in what follows the version: nothing, a Platform value
        /// or a contract name. Reflection on the constructed attribute sees none of them.
        /// </summary>
        public FastAbiAttribute(uint version) { }
        public FastAbiAttribute(uint version, global::Windows.Foundation.Metadata.Platform platform) { }
        public FastAbiAttribute(uint version, string contractName) { }
    }
    /// <summary>
    /// Class-only and single-use, on FoundationContract 65536u with build 10240, the pairing most
    /// classes below share.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class MarshalingBehaviorAttribute : global::System.Attribute
    {
        /// <summary>
        /// The MarshalingType value has no field to land in.
        /// </summary>
        public MarshalingBehaviorAttribute(global::Windows.Foundation.Metadata.MarshalingType behavior) { }
    }
    /// <summary>
    /// The only class here under UniversalApiContract, at 196608u, which is 3 in the upper half,
    /// with build 14393 as its floor; its targets name Struct beside Class.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.14393.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.UniversalApiContract), 196608u)]
    internal sealed class CreateFromStringAttribute : global::System.Attribute
    {
        /// <summary>
        /// The only way to give a method name, since the constructor takes none: a use site sets
        /// MethodName to a string constant, and an unset field stays null.
        /// </summary>
        public string MethodName;

        public CreateFromStringAttribute() { }
    }
    /// <summary>
    /// Interface-only and single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Interface, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class ExclusiveToAttribute : global::System.Attribute
    {
        /// <summary>
        /// A Type argument at a use site must be a typeof expression; the body keeps nothing of it.
        /// </summary>
        public ExclusiveToAttribute(global::System.Type typeName) { }
    }
    /// <summary>
    /// Class-only with AllowMultiple true, so one class may carry several of these.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = true)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class ComposableAttribute : global::System.Attribute
    {
        /// <summary>
        /// After the type, CompositionType and version, the second and third overloads add a
        /// Platform value or a contract name.
        /// </summary>
        public ComposableAttribute(global::System.Type type, global::Windows.Foundation.Metadata.CompositionType compositionType, uint version) { }
        public ComposableAttribute(global::System.Type type, global::Windows.Foundation.Metadata.CompositionType compositionType, uint version, global::Windows.Foundation.Metadata.Platform platform) { }
        public ComposableAttribute(global::System.Type type, global::Windows.Foundation.Metadata.CompositionType compositionType, uint version, string contract) { }
    }
    /// <summary>
    /// Class-only and single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class GCPressureAttribute : global::System.Attribute
    {
        /// <summary>
        /// Set only as a named argument; left unset, it holds the zero value of GCPressureAmount.
        /// </summary>
        public global::Windows.Foundation.Metadata.GCPressureAmount amount;

        public GCPressureAttribute() { }
    }
    /// <summary>
    /// Single-use on classes, interfaces and delegates, and takes no arguments.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class MetadataMarshalAttribute : global::System.Attribute
    {
        public MetadataMarshalAttribute() { }
    }
    /// <summary>
    /// Parameter-only, single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Parameter, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class RangeAttribute : global::System.Attribute
    {
        /// <summary>
        /// Both bounds are plain int values that the empty body discards.
        /// </summary>
        public RangeAttribute(int minValue, int maxValue) { }
    }
    /// <summary>
    /// Also parameter-only and single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Parameter, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class LengthIsAttribute : global::System.Attribute
    {
        /// <summary>
        /// indexLengthParameter is an int that the empty body discards.
        /// </summary>
        public LengthIsAttribute(int indexLengthParameter) { }
    }
    /// <summary>
    /// Class-only with AllowMultiple true, so a class may carry several, one per Type argument.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = true)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class StaticAttribute : global::System.Attribute
    {
        /// <summary>
        /// Same tail as the other overload families: the version, then optionally a Platform value
        /// or a contract name.
        /// </summary>
        public StaticAttribute(global::System.Type type, uint version) { }
        public StaticAttribute(global::System.Type type, uint version, global::Windows.Foundation.Metadata.Platform platform) { }
        public StaticAttribute(global::System.Type type, uint version, string contractName) { }
    }
    /// <summary>
    /// AttributeTargets.All with AllowMultiple true: any target, any number of times.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class VersionAttribute : global::System.Attribute
    {
        /// <summary>
        /// Takes the version alone or with a Platform value; neither is kept.
        /// </summary>
        public VersionAttribute(uint version) { }
        public VersionAttribute(uint version, global::Windows.Foundation.Metadata.Platform platform) { }
    }
    /// <summary>
    /// Method-only, single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class OverloadAttribute : global::System.Attribute
    {
        /// <summary>
        /// The method string is discarded like every other constructor argument here.
        /// </summary>
        public OverloadAttribute(string method) { }
    }
    /// <summary>
    /// Method-only marker with no arguments or fields; its presence is all it carries.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class DefaultOverloadAttribute : global::System.Attribute
    {
        public DefaultOverloadAttribute() { }
    }
    /// <summary>
    /// Any target, once each, with no arguments or fields, so only its presence counts.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class DefaultAttribute : global::System.Attribute
    {
        public DefaultAttribute() { }
    }
    /// <summary>
    /// Same shape as DefaultAttribute.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class OverridableAttribute : global::System.Attribute
    {
        public OverridableAttribute() { }
    }
    /// <summary>
    /// Same shape again: any target, once, presence only.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class ProtectedAttribute : global::System.Attribute
    {
        public ProtectedAttribute() { }
    }
    /// <summary>
    /// Also a presence-only marker for any target.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class HasVariantAttribute : global::System.Attribute
    {
        public HasVariantAttribute() { }
    }
    /// <summary>
    /// Properties and parameters only; a presence-only marker like the ones above.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Property | global::System.AttributeTargets.Parameter, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class VariantAttribute : global::System.Attribute
    {
        public VariantAttribute() { }
    }
    /// <summary>
    /// Class-only and single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class MuseAttribute : global::System.Attribute
    {
        /// <summary>
        /// Set as a named argument; a use that omits it leaves 0.
        /// </summary>
        public uint Version;

        public MuseAttribute() { }
    }
    /// <summary>
    /// Classes or methods, once each, with no arguments.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Method, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class RemoteAsyncAttribute : global::System.Attribute
    {
        public RemoteAsyncAttribute() { }
    }
    /// <summary>
    /// Class-only, single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class DualApiPartitionAttribute : global::System.Attribute
    {
        /// <summary>
        /// Lowercase version, unlike MuseAttribute's Version; named arguments are case-sensitive,
        /// so a use site must spell it this way.
        /// </summary>
        public uint version;

        public DualApiPartitionAttribute() { }
    }
    /// <summary>
    /// Methods and properties, once each; like FastAbiAttribute, it sits on contract 262144u with
    /// build 19041 as its floor.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Property, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.19041.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 262144u)]
    internal sealed class NoExceptionAttribute : global::System.Attribute
    {
        public NoExceptionAttribute() { }
    }
    /// <summary>
    /// Any target, any number of times.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class PreviousContractVersionAttribute : global::System.Attribute
    {
        /// <summary>
        /// Adds newContract after versionLow and versionHigh; the three-argument form below omits
        /// it.
        /// </summary>
        public PreviousContractVersionAttribute(string contract, uint versionLow, uint versionHigh, string newContract) { }
        public PreviousContractVersionAttribute(string contract, uint versionLow, uint versionHigh) { }
    }
    /// <summary>
    /// Class-only, single-use.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class ThreadingAttribute : global::System.Attribute
    {
        /// <summary>
        /// The ThreadingModel value is discarded.
        /// </summary>
        public ThreadingAttribute(global::Windows.Foundation.Metadata.ThreadingModel model) { }
    }
    /// <summary>
    /// Any target, once. It keeps FoundationContract in WindowsRuntimeType but carries 196608u with
    /// build 15063, a pairing no other class here uses.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.15063.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 196608u)]
    internal sealed class FeatureAttribute : global::System.Attribute
    {
        /// <summary>
        /// Takes a FeatureStage value and a bool, and discards both.
        /// </summary>
        public FeatureAttribute(global::Windows.Foundation.Metadata.FeatureStage featureStage, bool validInAllBranches) { }
    }
    /// <summary>
    /// Class-only and single-use, on build 19041 and contract 262144u.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.19041.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 262144u)]
    internal sealed class AttributeNameAttribute : global::System.Attribute
    {
        /// <summary>
        /// Takes one string argument, named A_0, which is discarded.
        /// </summary>
        public AttributeNameAttribute(string A_0) { }
    }
    /// <summary>
    /// Has no AttributeUsage, so the C# defaults apply: any target, AllowMultiple false, Inherited
    /// true.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class PlatformAttribute : global::System.Attribute
    {
        /// <summary>
        /// The Platform value is discarded.
        /// </summary>
        public PlatformAttribute(global::Windows.Foundation.Metadata.Platform platform) { }
    }
    /// <summary>
    /// Any target, any number of times; every class in this file, this one included, carries it.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.10240.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.FoundationContract), 65536u)]
    internal sealed class ContractVersionAttribute : global::System.Attribute
    {
        /// <summary>
        /// The uses in this file all pick the second overload, a typeof contract plus a uint
        /// version; the first and third take the version alone or name the contract by string.
        /// </summary>
        public ContractVersionAttribute(uint version) { }
        public ContractVersionAttribute(global::System.Type contract, uint version) { }
        public ContractVersionAttribute(string contract, uint version) { }
    }
}
