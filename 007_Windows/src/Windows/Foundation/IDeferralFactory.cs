// Declares Windows.Foundation.IDeferralFactory, internal in the served SDK projection: the factory interface Deferral's activation factory is cast to.
namespace Windows.Foundation
{
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.Runtime.InteropServices.Guid("65A1ECC5-3FB5-4832-8CA9-F061B281D13A")]
    internal interface IDeferralFactory
    {
    }
}
