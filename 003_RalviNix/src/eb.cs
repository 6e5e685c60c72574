using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
/// <summary>
/// Hidden string table (README, "Hidden string tables"): its data block is not in this repository and stays unassigned,
/// so the first read stops the run.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class eb
{
    internal static byte[] a;
    internal static string[] b;
    private static string c(int index, int offset, int length) { string value = Encoding.UTF8.GetString(a, offset, length); b[index] = value; return value; }
    public static string ComponentName => b[0] ?? c(0, 0, 0);
}
