// Stand-in for ModernWpf's ModernWpf.Interop.InteropUtilities: 007's ABI files import it with `using static`; none of its members is called.
namespace ModernWpf.Interop
{
    public static class InteropUtilities
    {
    }
}
