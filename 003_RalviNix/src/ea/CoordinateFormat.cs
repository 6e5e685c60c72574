/*
 * Serves strings by index from a byte block, decoding each one on first use and caching it. Each
 * public accessor returns its slot of pb when already filled and otherwise calls pc, which decodes
 * a UTF-8 range of pa and stores the result in that slot. Both pa and pb must be assigned, and pb
 * must have at least 57 slots, before any accessor runs.
 */
using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace ea;
/// <summary>
/// Hidden string table (README, "Hidden string tables"): its data block is not in this repository and stays unassigned,
/// so the first read stops the run.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class CoordinateFormat
{
    /// <summary>
    /// The raw UTF-8 bytes every entry is decoded from; an offset and a length select one entry.
    /// </summary>
    internal static byte[] pa;
    /// <summary>
    /// One cache slot per accessor, indexed 0 to 56; a null slot means the entry has not been
    /// decoded yet.
    /// </summary>
    internal static string[] pb;
    /// <summary>
    /// Writes the cache before returning, so later calls for the same index skip decoding; there is
    /// no lock, so two threads may both decode the same entry, which only repeats the work.
    /// </summary>
    private static string pc(int index, int offset, int length) { string value = Encoding.UTF8.GetString(pa, offset, length); pb[index] = value; return value; }
    /// <summary>
    /// The accessors share one pattern: each reads a fixed slot and passes that same index to pc,
    /// so changing an index means changing it in both places.
    /// </summary>
    public static string at() { return pb[0] ?? pc(0, 0, 0); }
    public static string aU() { return pb[1] ?? pc(1, 0, 0); }
    public static string au() { return pb[2] ?? pc(2, 0, 0); }
    public static string aV() { return pb[3] ?? pc(3, 0, 0); }
    public static string av() { return pb[4] ?? pc(4, 0, 0); }
    public static string aW() { return pb[5] ?? pc(5, 0, 0); }
    public static string aX() { return pb[6] ?? pc(6, 0, 0); }
    public static string ax() { return pb[7] ?? pc(7, 0, 0); }
    public static string aY() { return pb[8] ?? pc(8, 0, 0); }
    public static string ay() { return pb[9] ?? pc(9, 0, 0); }
    public static string aZ() { return pb[10] ?? pc(10, 0, 0); }
    public static string C() { return pb[11] ?? pc(11, 0, 0); }
    public static string c() { return pb[12] ?? pc(12, 0, 0); }
    public static string D() { return pb[13] ?? pc(13, 0, 0); }
    public static string d() { return pb[14] ?? pc(14, 0, 0); }
    public static string DO() { return pb[15] ?? pc(15, 0, 0); }
    public static string Do() { return pb[16] ?? pc(16, 0, 0); }
    public static string dO() { return pb[17] ?? pc(17, 0, 0); }
    public static string DP() { return pb[18] ?? pc(18, 0, 0); }
    public static string Dp() { return pb[19] ?? pc(19, 0, 0); }
    public static string DQ() { return pb[20] ?? pc(20, 0, 0); }
    public static string Dq() { return pb[21] ?? pc(21, 0, 0); }
    public static string DR() { return pb[22] ?? pc(22, 0, 0); }
    public static string Dr() { return pb[23] ?? pc(23, 0, 0); }
    public static string DS() { return pb[24] ?? pc(24, 0, 0); }
    public static string Ds() { return pb[25] ?? pc(25, 0, 0); }
    public static string DT() { return pb[26] ?? pc(26, 0, 0); }
    public static string Dt() { return pb[27] ?? pc(27, 0, 0); }
    public static string dT() { return pb[28] ?? pc(28, 0, 0); }
    public static string DU() { return pb[29] ?? pc(29, 0, 0); }
    public static string Du() { return pb[30] ?? pc(30, 0, 0); }
    public static string DV() { return pb[31] ?? pc(31, 0, 0); }
    public static string Dv() { return pb[32] ?? pc(32, 0, 0); }
    public static string DW() { return pb[33] ?? pc(33, 0, 0); }
    public static string Dw() { return pb[34] ?? pc(34, 0, 0); }
    public static string DX() { return pb[35] ?? pc(35, 0, 0); }
    public static string Dx() { return pb[36] ?? pc(36, 0, 0); }
    public static string DY() { return pb[37] ?? pc(37, 0, 0); }
    public static string Dy() { return pb[38] ?? pc(38, 0, 0); }
    public static string E() { return pb[39] ?? pc(39, 0, 0); }
    public static string e() { return pb[40] ?? pc(40, 0, 0); }
    public static string Eb() { return pb[41] ?? pc(41, 0, 0); }
    public static string EP() { return pb[42] ?? pc(42, 0, 0); }
    public static string ER() { return pb[43] ?? pc(43, 0, 0); }
    public static string F() { return pb[44] ?? pc(44, 0, 0); }
    public static string f() { return pb[45] ?? pc(45, 0, 0); }
    public static string G() { return pb[46] ?? pc(46, 0, 0); }
    public static string g() { return pb[47] ?? pc(47, 0, 0); }
    public static string H() { return pb[48] ?? pc(48, 0, 0); }
    public static string h() { return pb[49] ?? pc(49, 0, 0); }
    public static string I() { return pb[50] ?? pc(50, 0, 0); }
    public static string i() { return pb[51] ?? pc(51, 0, 0); }
    public static string J() { return pb[52] ?? pc(52, 0, 0); }
    public static string j() { return pb[53] ?? pc(53, 0, 0); }
    /// <summary>
    /// NumberFormat and Separator read slots 54 and 55 like the rest; nothing here formats or
    /// splits anything.
    /// </summary>
    public static string NumberFormat() { return pb[54] ?? pc(54, 0, 0); }
    public static string Separator() { return pb[55] ?? pc(55, 0, 0); }
    public static string V() { return pb[56] ?? pc(56, 0, 0); }
}
