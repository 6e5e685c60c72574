// Declares Windows.Foundation.IWwwFormUrlDecoderRuntimeClass, internal in the served SDK projection: the default interface of WwwFormUrlDecoder.
namespace Windows.Foundation
{
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::System.Runtime.InteropServices.Guid("D45A0451-F225-4542-9296-0E1DF5D254DF")]
    internal interface IWwwFormUrlDecoderRuntimeClass
    {
    }
}
