// Declares Windows.Foundation.IWwwFormUrlDecoderRuntimeClassFactory, internal in the served SDK projection: the factory interface WwwFormUrlDecoder's activation factory is cast to.
namespace Windows.Foundation
{
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::System.Runtime.InteropServices.Guid("5B8C6B3D-24AE-41B5-A1BF-F0C3D544845B")]
    internal interface IWwwFormUrlDecoderRuntimeClassFactory
    {
    }
}
