// Declares Windows.Foundation.IDeferral, internal in the served SDK projection: the default interface of Deferral.
namespace Windows.Foundation
{
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.FoundationContract")]
    [global::System.Runtime.InteropServices.Guid("D6269732-3B7F-46A7-B40B-4FDCA2A2C693")]
    internal interface IDeferral
    {
    }
}
