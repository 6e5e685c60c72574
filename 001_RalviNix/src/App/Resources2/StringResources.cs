/*
 * Serves strings by slot number from one shared byte block. Each getter returns the string cached
 * in b at its slot, and only when that slot is null does it call c to decode the string and cache
 * it, so later calls for the same slot reuse the stored string. Both arrays are static fields with
 * no initializer here, so they must be assigned before any getter runs.
 */
using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace App.Resources2;
/// <summary>
/// Hidden string table (README, "Hidden string tables"): its data block is not in this repository and stays unassigned,
/// so the first read stops the run.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class StringResources
{
    /// <summary>
    /// Source bytes for every slot; c reads the slice of it given by offset and length.
    /// </summary>
    internal static byte[] a;
    /// <summary>
    /// Cache indexed by slot number; it must be at least 165 long, because the highest slot read is
    /// 164, or that getter throws IndexOutOfRangeException.
    /// </summary>
    internal static string[] b;
    /// <summary>
    /// Decodes length bytes of a from offset as UTF-8 and stores the result at b[index] before
    /// returning it, so the next call through the same getter finds it cached.
    /// </summary>
    private static string c(int index, int offset, int length) { string value = Encoding.UTF8.GetString(a, offset, length); b[index] = value; return value; }
    /// <summary>
    /// Each getter owns one fixed slot; the slots used here are not contiguous (76–85, then 101,
    /// 121, 139–142 and so on), so this class never reads or writes the entries between them.
    /// </summary>
    public static string GetString76() { return b[76] ?? c(76, 0, 0); }
    public static string GetString77() { return b[77] ?? c(77, 0, 0); }
    public static string GetString78() { return b[78] ?? c(78, 0, 0); }
    public static string GetString79() { return b[79] ?? c(79, 0, 0); }
    public static string GetString80() { return b[80] ?? c(80, 0, 0); }
    public static string GetString81() { return b[81] ?? c(81, 0, 0); }
    public static string GetString82() { return b[82] ?? c(82, 0, 0); }
    public static string GetString83() { return b[83] ?? c(83, 0, 0); }
    public static string GetString84() { return b[84] ?? c(84, 0, 0); }
    public static string GetString85() { return b[85] ?? c(85, 0, 0); }
    public static string GetString101() { return b[101] ?? c(101, 0, 0); }
    public static string GetString121() { return b[121] ?? c(121, 0, 0); }
    public static string GetString139() { return b[139] ?? c(139, 0, 0); }
    public static string GetString140() { return b[140] ?? c(140, 0, 0); }
    public static string GetString141() { return b[141] ?? c(141, 0, 0); }
    public static string GetString142() { return b[142] ?? c(142, 0, 0); }
    public static string GetString149() { return b[149] ?? c(149, 0, 0); }
    public static string GetString151() { return b[151] ?? c(151, 0, 0); }
    public static string GetString152() { return b[152] ?? c(152, 0, 0); }
    public static string GetString153() { return b[153] ?? c(153, 0, 0); }
    public static string GetString156() { return b[156] ?? c(156, 0, 0); }
    public static string GetString157() { return b[157] ?? c(157, 0, 0); }
    public static string GetString158() { return b[158] ?? c(158, 0, 0); }
    public static string GetString159() { return b[159] ?? c(159, 0, 0); }
    public static string GetString160() { return b[160] ?? c(160, 0, 0); }
    public static string GetString161() { return b[161] ?? c(161, 0, 0); }
    public static string GetString162() { return b[162] ?? c(162, 0, 0); }
    public static string GetString163() { return b[163] ?? c(163, 0, 0); }
    public static string GetString164() { return b[164] ?? c(164, 0, 0); }
}
