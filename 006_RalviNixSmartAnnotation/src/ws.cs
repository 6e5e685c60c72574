using System.Text;
using System.Runtime.InteropServices;

/// <summary>
/// Hidden string table (README, "Hidden string tables"): its data block is not in this repository and stays unassigned,
/// so the first read stops the run.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class ws
{
    internal static byte[] a;
    internal static string[] b;
    private static string c(int index, int offset, int length) { string value = Encoding.UTF8.GetString(a, offset, length); b[index] = value; return value; }
    public static string Y => b[0] ?? c(0, 0, 0);
    public static string y => b[1] ?? c(1, 0, 0);
    public static string Z => b[2] ?? c(2, 0, 0);
    public static string z => b[3] ?? c(3, 0, 0);
    public static string Q => b[4] ?? c(4, 0, 0);
    public static string FE => b[5] ?? c(5, 0, 0);
}
