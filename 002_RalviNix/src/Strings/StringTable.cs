using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace Strings;
/// <summary>
/// Hidden string table (README, "Hidden string tables"): its data block is not in this repository and stays unassigned,
/// so the first read stops the run.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class StringTable
{
    internal static byte[] a;
    internal static string[] b;
    private static string c(int index, int offset, int length) { string value = Encoding.UTF8.GetString(a, offset, length); b[index] = value; return value; }
    public static string GetText0() { return b[0] ?? c(0, 0, 0); }
    public static string GetText1() { return b[1] ?? c(1, 0, 0); }
    public static string GetText2() { return b[2] ?? c(2, 0, 0); }
    public static string GetText3() { return b[3] ?? c(3, 0, 0); }
    public static string GetText4() { return b[4] ?? c(4, 0, 0); }
    public static string GetText5() { return b[5] ?? c(5, 0, 0); }
    public static string GetText6() { return b[6] ?? c(6, 0, 0); }
    public static string GetText7() { return b[7] ?? c(7, 0, 0); }
    public static string GetText8() { return b[8] ?? c(8, 0, 0); }
    public static string GetText9() { return b[9] ?? c(9, 0, 0); }
    public static string GetText10() { return b[10] ?? c(10, 0, 0); }
    public static string GetText11() { return b[11] ?? c(11, 0, 0); }
    public static string GetText12() { return b[12] ?? c(12, 0, 0); }
    public static string GetText13() { return b[13] ?? c(13, 0, 0); }
    public static string GetText14() { return b[14] ?? c(14, 0, 0); }
    public static string GetText15() { return b[15] ?? c(15, 0, 0); }
}
