using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace App.Resources;
/// <summary>
/// Hidden string table (README, "Hidden string tables"): its data block is not in this repository and stays unassigned,
/// so the first read stops the run.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class StringResources
{
    internal static byte[] a;
    internal static string[] b;
    private static string c(int index, int offset, int length) { string value = Encoding.UTF8.GetString(a, offset, length); b[index] = value; return value; }
    public static string w() { return b[0] ?? c(0, 0, 0); }
    public static string fb() { return b[1] ?? c(1, 0, 0); }
    public static string fc() { return b[2] ?? c(2, 0, 0); }
    public static string fd() { return b[3] ?? c(3, 0, 0); }
    public static string fC() { return b[4] ?? c(4, 0, 0); }
    public static string fD() { return b[5] ?? c(5, 0, 0); }
}
