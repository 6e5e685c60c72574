using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace fa;
/// <summary>
/// Hidden string table (README, "Hidden string tables"): its data block is not in this repository and stays unassigned,
/// so the first read stops the run.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class hi
{
    internal static byte[] a;
    internal static string[] b;
    private static string c(int index, int offset, int length) { string value = Encoding.UTF8.GetString(a, offset, length); b[index] = value; return value; }
    public static string @as() { return b[0] ?? c(0, 0, 0); }
    public static string BF() { return b[1] ?? c(1, 0, 0); }
    public static string aS() { return b[2] ?? c(2, 0, 0); }
    public static string aT() { return b[3] ?? c(3, 0, 0); }
    public static string aU() { return b[4] ?? c(4, 0, 0); }
    public static string aV() { return b[5] ?? c(5, 0, 0); }
    public static string aW() { return b[6] ?? c(6, 0, 0); }
    public static string at() { return b[7] ?? c(7, 0, 0); }
    public static string au() { return b[8] ?? c(8, 0, 0); }
    public static string av() { return b[9] ?? c(9, 0, 0); }
    public static string aw() { return b[10] ?? c(10, 0, 0); }
}
