// Stand-in for older CsWinRT's WinRT.InterfaceIIDs (absent from the served WinRT.Runtime 2.2): the IIDs the projection compares against, taken from the runtime's IID table.
namespace WinRT
{
    internal static class InterfaceIIDs
    {
        public static readonly global::System.Guid IInspectable_IID = Interop.IID.IID_IInspectable;
    }
}
