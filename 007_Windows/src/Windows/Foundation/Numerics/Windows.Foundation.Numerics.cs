/*
 * Defines a plain pair of unsigned numerator and denominator. Its constructor copies both values
 * without checks, so a zero denominator is accepted and default(Rational) is 0/0.
 */
#pragma warning disable 0169     // The field 'xxx' is never used

#pragma warning disable 0414     // The field 'xxx' is assigned but its value is never used

#pragma warning disable 1591 // CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

#pragma warning disable 8669 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context

namespace Windows.Foundation.Numerics
{
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows10.0.17134.0")]
    [global::Windows.Foundation.Metadata.ContractVersion(typeof(global::Windows.Foundation.UniversalApiContract), 0x60000)]
    internal struct Rational : global::System.IEquatable<Rational>
    {
        public uint Numerator;
        public uint Denominator;
        public Rational(uint _Numerator, uint _Denominator)
        {
            Numerator = _Numerator;
            Denominator = _Denominator;
        }
        /// <summary>
        /// Compares the fields as stored, not reduced values, so 1/2 and 2/4 are unequal.
        /// </summary>
        public static bool operator ==(Rational x, Rational y) => (x.Numerator == y.Numerator  && x.Denominator == y.Denominator);
        public static bool operator !=(Rational x, Rational y) => !(x==y);
        public bool Equals(Rational other) => this == other;
        public override bool Equals(object obj) => obj is Rational other && this == other;
        /// <summary>
        /// Because a uint hashes to its own bits, 3/5 and 5/3 both hash to 3 ^ 5 = 6, and any n/n
        /// hashes to 0. Equals still tells such values apart.
        /// </summary>
        public override int GetHashCode() => Numerator.GetHashCode() ^ Denominator.GetHashCode();
    }
}
