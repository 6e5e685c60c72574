// Stand-in for ModernWpf.Interop.InteropUtilities: the static class the WinRT fragment imports (it calls none of its members).
namespace ModernWpf.Interop
{
    public static class InteropUtilities
    {
    }
}
