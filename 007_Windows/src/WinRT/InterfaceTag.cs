// Stand-in for older CsWinRT's WinRT.InterfaceTag<I> (absent from the served WinRT.Runtime 2.2): an empty tag that picks an AsInternal overload by interface.
namespace WinRT
{
    internal readonly struct InterfaceTag<I>
    {
    }
}
