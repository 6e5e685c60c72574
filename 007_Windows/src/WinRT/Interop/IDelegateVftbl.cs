// Stand-in for CsWinRT's WinRT.Interop.IDelegateVftbl (internal in the served WinRT.Runtime 2.2): the vtable of a WinRT delegate, IUnknown's slots then Invoke.
namespace WinRT.Interop
{
    internal struct IDelegateVftbl
    {
        public IUnknownVftbl IUnknownVftbl;
        public global::System.IntPtr Invoke;
    }
}
