/*
 * Serves a fixed set of strings out of one shared UTF-8 byte buffer, decoding each slice only when
 * it is first asked for and caching the result. Every public accessor checks its own entry in the
 * string array dal; when that entry is null it calls dam with the entry's index and the slice's
 * byte offset and length. dam decodes those bytes from dak, stores the string in the entry and
 * returns it. Both static arrays are shared by all accessors, and neither is created here, so both
 * must be assigned before the first call.
 */
using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace ja;
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class wn
{
    /// <summary>
    /// Holds the encoded text of every slot back to back, with slices addressed by byte offset, not
    /// character position. The accessors read up to byte 10782, because the slice for ER ends there
    /// (10762 + 20). A shorter array makes the affected accessors throw ArgumentOutOfRangeException
    /// from GetString on their first call.
    /// </summary>
    internal static byte[] dak;
    /// <summary>
    /// Per-slot cache indexed 0 through 482 by the accessors; a null entry means that slot has not
    /// been decoded yet. The array needs at least 483 elements, otherwise the highest accessors
    /// throw IndexOutOfRangeException. A decoded empty string is non-null, so zero-length slots are
    /// also decoded only once.
    /// </summary>
    internal static string[] dal;
    /// <summary>
    /// Decodes length bytes of dak starting at offset, writes the string into dal[index] and
    /// returns it. The caller's ?? expression therefore gets the same value now as it will from the
    /// cache later. Lengths are byte counts: a 29-byte slice gives 29 characters only if every byte
    /// is single-byte UTF-8, and multi-byte sequences give fewer. Encoding.UTF8 replaces malformed
    /// or cut-off sequences with U+FFFD instead of throwing. No lock is taken, so two threads that
    /// find the same slot empty may each decode it and each store an equal string.
    /// </summary>
    private static string dam(int index, int offset, int length) { string value = Encoding.UTF8.GetString(dak, offset, length); dal[index] = value; return value; }
    /// <summary>
    /// Every accessor repeats this shape: return the cached entry, or decode on the first call. The
    /// index passed to dam must equal the index that is checked. If they differed, the checked
    /// entry would stay null, so the slice would be decoded again on every call and would land in
    /// another slot. Slot 0 covers bytes 0 to 28 (offset 0, length 29).
    /// </summary>
    public static string A() { return dal[0] ?? dam(0, 0, 29); }
    /// <summary>
    /// Slices are packed with no gaps, so each offset is the previous offset plus the previous
    /// length: 0 + 29 = 29 here, and the next slice starts at 29 + 22 = 51. Changing any length
    /// means shifting every later offset by the same amount.
    /// </summary>
    public static string a() { return dal[1] ?? dam(1, 29, 22); }
    public static string B() { return dal[2] ?? dam(2, 51, 48); }
    /// <summary>
    /// Slot 3 spans 39 bytes from 99, ending at byte 137, so C starts at 99 + 39 = 138.
    /// </summary>
    public static string b() { return dal[3] ?? dam(3, 99, 39); }
    public static string C() { return dal[4] ?? dam(4, 138, 37); }
    public static string c() { return dal[5] ?? dam(5, 175, 46); }
    /// <summary>
    /// Slot 6 is one of the longer early slices, 73 bytes from offset 221 through 293. The
    /// following accessor d starts at 221 + 73 = 294.
    /// </summary>
    public static string D() { return dal[6] ?? dam(6, 221, 73); }
    public static string d() { return dal[7] ?? dam(7, 294, 38); }
    public static string E() { return dal[8] ?? dam(8, 332, 29); }
    /// <summary>
    /// Slot 9 reads 65 bytes at 361, and F picks up at 361 + 65 = 426.
    /// </summary>
    public static string e() { return dal[9] ?? dam(9, 361, 65); }
    public static string F() { return dal[10] ?? dam(10, 426, 34); }
    public static string f() { return dal[11] ?? dam(11, 460, 29); }
    public static string G() { return dal[12] ?? dam(12, 489, 27); }
    /// <summary>
    /// Slot 13 covers 55 bytes from 516; H begins at 516 + 55 = 571.
    /// </summary>
    public static string g() { return dal[13] ?? dam(13, 516, 55); }
    public static string H() { return dal[14] ?? dam(14, 571, 49); }
    public static string h() { return dal[15] ?? dam(15, 620, 91); }
    /// <summary>
    /// Slot 16 reads 97 bytes from 711, so slot 17 (i) starts at 711 + 97 = 808.
    /// </summary>
    public static string I() { return dal[16] ?? dam(16, 711, 97); }
    public static string i() { return dal[17] ?? dam(17, 808, 22); }
    public static string J() { return dal[18] ?? dam(18, 830, 46); }
    /// <summary>
    /// Slot 19 covers 68 bytes from 876, and K starts at 876 + 68 = 944.
    /// </summary>
    public static string j() { return dal[19] ?? dam(19, 876, 68); }
    /// <summary>
    /// From slot 20 the slices get much shorter: 15 bytes at 944, then 11 bytes at 959 (944 + 15)
    /// for k.
    /// </summary>
    public static string K() { return dal[20] ?? dam(20, 944, 15); }
    public static string k() { return dal[21] ?? dam(21, 959, 11); }
    public static string L() { return dal[22] ?? dam(22, 970, 12); }
    public static string l() { return dal[23] ?? dam(23, 982, 11); }
    public static string M() { return dal[24] ?? dam(24, 993, 10); }
    /// <summary>
    /// A 7-byte slice at 1003, so N resumes at 1003 + 7 = 1010.
    /// </summary>
    public static string m() { return dal[25] ?? dam(25, 1003, 7); }
    public static string N() { return dal[26] ?? dam(26, 1010, 16); }
    public static string n() { return dal[27] ?? dam(27, 1026, 8); }
    public static string O() { return dal[28] ?? dam(28, 1034, 11); }
    public static string o() { return dal[29] ?? dam(29, 1045, 24); }
    /// <summary>
    /// Slot 30 is the longest slice in the table, 154 bytes from 1069, and the next offset is 1069
    /// + 154 = 1223.
    /// </summary>
    public static string P() { return dal[30] ?? dam(30, 1069, 154); }
    /// <summary>
    /// Only 5 bytes, from 1223 to 1227. Q follows at 1228.
    /// </summary>
    public static string p() { return dal[31] ?? dam(31, 1223, 5); }
    public static string Q() { return dal[32] ?? dam(32, 1228, 13); }
    /// <summary>
    /// A 4-byte slice at 1241. Decoded, it yields between one and four characters, depending on how
    /// many bytes each UTF-8 sequence in it uses.
    /// </summary>
    public static string q() { return dal[33] ?? dam(33, 1241, 4); }
    public static string R() { return dal[34] ?? dam(34, 1245, 11); }
    public static string r() { return dal[35] ?? dam(35, 1256, 9); }
    public static string S() { return dal[36] ?? dam(36, 1265, 11); }
    public static string s() { return dal[37] ?? dam(37, 1276, 14); }
    public static string T() { return dal[38] ?? dam(38, 1290, 16); }
    public static string t() { return dal[39] ?? dam(39, 1306, 15); }
    public static string U() { return dal[40] ?? dam(40, 1321, 17); }
    public static string u() { return dal[41] ?? dam(41, 1338, 22); }
    public static string V() { return dal[42] ?? dam(42, 1360, 20); }
    public static string v() { return dal[43] ?? dam(43, 1380, 23); }
    public static string W() { return dal[44] ?? dam(44, 1403, 11); }
    public static string w() { return dal[45] ?? dam(45, 1414, 4); }
    public static string X() { return dal[46] ?? dam(46, 1418, 7); }
    /// <summary>
    /// Slot 47 reads 16 bytes at 1425, so Y starts at 1425 + 16 = 1441.
    /// </summary>
    public static string x() { return dal[47] ?? dam(47, 1425, 16); }
    public static string Y() { return dal[48] ?? dam(48, 1441, 9); }
    public static string y() { return dal[49] ?? dam(49, 1450, 26); }
    public static string Z() { return dal[50] ?? dam(50, 1476, 21); }
    public static string z() { return dal[51] ?? dam(51, 1497, 17); }
    public static string aA() { return dal[52] ?? dam(52, 1514, 13); }
    public static string aa() { return dal[53] ?? dam(53, 1527, 9); }
    public static string aB() { return dal[54] ?? dam(54, 1536, 12); }
    public static string ab() { return dal[55] ?? dam(55, 1548, 17); }
    public static string aC() { return dal[56] ?? dam(56, 1565, 37); }
    /// <summary>
    /// Slot 57 has length zero, so GetString returns an empty string, and that string is cached
    /// like any other. No bytes are consumed, so slot 58 starts at the same offset, 1602.
    /// </summary>
    public static string ac() { return dal[57] ?? dam(57, 1602, 0); }
    /// <summary>
    /// Sharing offset 1602 with the empty slot 57 overlaps no bytes: this slice alone covers 1602
    /// through 1628.
    /// </summary>
    public static string aD() { return dal[58] ?? dam(58, 1602, 27); }
    public static string ad() { return dal[59] ?? dam(59, 1629, 16); }
    public static string aE() { return dal[60] ?? dam(60, 1645, 9); }
    public static string ae() { return dal[61] ?? dam(61, 1654, 21); }
    /// <summary>
    /// A 3-byte slice at 1675; af follows at 1675 + 3 = 1678.
    /// </summary>
    public static string aF() { return dal[62] ?? dam(62, 1675, 3); }
    public static string af() { return dal[63] ?? dam(63, 1678, 9); }
    public static string aG() { return dal[64] ?? dam(64, 1687, 11); }
    public static string ag() { return dal[65] ?? dam(65, 1698, 23); }
    public static string aH() { return dal[66] ?? dam(66, 1721, 27); }
    public static string ah() { return dal[67] ?? dam(67, 1748, 39); }
    public static string aI() { return dal[68] ?? dam(68, 1787, 33); }
    /// <summary>
    /// Slot 69 covers 76 bytes from 1820, so aJ starts at 1820 + 76 = 1896.
    /// </summary>
    public static string ai() { return dal[69] ?? dam(69, 1820, 76); }
    public static string aJ() { return dal[70] ?? dam(70, 1896, 20); }
    /// <summary>
    /// Slot 71 reads 60 bytes from 1916, ending at 1975 so that aK starts at 1976.
    /// </summary>
    public static string aj() { return dal[71] ?? dam(71, 1916, 60); }
    public static string aK() { return dal[72] ?? dam(72, 1976, 39); }
    public static string ak() { return dal[73] ?? dam(73, 2015, 15); }
    public static string aL() { return dal[74] ?? dam(74, 2030, 39); }
    public static string al() { return dal[75] ?? dam(75, 2069, 11); }
    public static string aM() { return dal[76] ?? dam(76, 2080, 14); }
    public static string am() { return dal[77] ?? dam(77, 2094, 10); }
    public static string aN() { return dal[78] ?? dam(78, 2104, 19); }
    public static string an() { return dal[79] ?? dam(79, 2123, 15); }
    public static string aO() { return dal[80] ?? dam(80, 2138, 16); }
    public static string ao() { return dal[81] ?? dam(81, 2154, 9); }
    public static string aP() { return dal[82] ?? dam(82, 2163, 11); }
    public static string ap() { return dal[83] ?? dam(83, 2174, 21); }
    public static string aQ() { return dal[84] ?? dam(84, 2195, 14); }
    public static string aq() { return dal[85] ?? dam(85, 2209, 16); }
    public static string aR() { return dal[86] ?? dam(86, 2225, 12); }
    public static string ar() { return dal[87] ?? dam(87, 2237, 16); }
    public static string aS() { return dal[88] ?? dam(88, 2253, 12); }
    /// <summary>
    /// The @ prefix lets the C# keyword as serve as a method name. The accessor itself is
    /// unchanged: it reads slot 89, bytes 2265 to 2278.
    /// </summary>
    public static string @as() { return dal[89] ?? dam(89, 2265, 14); }
    /// <summary>
    /// Slot 90 reads 42 bytes at 2279, and at begins at 2279 + 42 = 2321.
    /// </summary>
    public static string aT() { return dal[90] ?? dam(90, 2279, 42); }
    public static string at() { return dal[91] ?? dam(91, 2321, 8); }
    /// <summary>
    /// A one-byte slice at 2329. It decodes to one ordinary character when the byte is below 0x80.
    /// Any other lone byte is an incomplete UTF-8 sequence and decodes to U+FFFD.
    /// </summary>
    public static string aU() { return dal[92] ?? dam(92, 2329, 1); }
    public static string au() { return dal[93] ?? dam(93, 2330, 16); }
    public static string aV() { return dal[94] ?? dam(94, 2346, 15); }
    public static string av() { return dal[95] ?? dam(95, 2361, 7); }
    public static string aW() { return dal[96] ?? dam(96, 2368, 32); }
    public static string aw() { return dal[97] ?? dam(97, 2400, 16); }
    public static string aX() { return dal[98] ?? dam(98, 2416, 12); }
    public static string ax() { return dal[99] ?? dam(99, 2428, 17); }
    public static string aY() { return dal[100] ?? dam(100, 2445, 18); }
    public static string ay() { return dal[101] ?? dam(101, 2463, 16); }
    public static string aZ() { return dal[102] ?? dam(102, 2479, 21); }
    public static string az() { return dal[103] ?? dam(103, 2500, 17); }
    /// <summary>
    /// The upper/lower pairing carries on with two-letter names after z. BA reads slot 104 at 2517,
    /// which is 2500 + 17 from az.
    /// </summary>
    public static string BA() { return dal[104] ?? dam(104, 2517, 23); }
    public static string Ba() { return dal[105] ?? dam(105, 2540, 25); }
    public static string BB() { return dal[106] ?? dam(106, 2565, 14); }
    public static string Bb() { return dal[107] ?? dam(107, 2579, 27); }
    public static string BC() { return dal[108] ?? dam(108, 2606, 32); }
    /// <summary>
    /// Slot 109 spans 42 bytes from 2638, so BD starts at 2638 + 42 = 2680.
    /// </summary>
    public static string Bc() { return dal[109] ?? dam(109, 2638, 42); }
    public static string BD() { return dal[110] ?? dam(110, 2680, 23); }
    public static string Bd() { return dal[111] ?? dam(111, 2703, 19); }
    public static string BE() { return dal[112] ?? dam(112, 2722, 9); }
    public static string Be() { return dal[113] ?? dam(113, 2731, 25); }
    public static string BF() { return dal[114] ?? dam(114, 2756, 36); }
    public static string Bf() { return dal[115] ?? dam(115, 2792, 24); }
    public static string BG() { return dal[116] ?? dam(116, 2816, 23); }
    public static string Bg() { return dal[117] ?? dam(117, 2839, 14); }
    public static string BH() { return dal[118] ?? dam(118, 2853, 25); }
    public static string Bh() { return dal[119] ?? dam(119, 2878, 27); }
    public static string BI() { return dal[120] ?? dam(120, 2905, 25); }
    public static string Bi() { return dal[121] ?? dam(121, 2930, 33); }
    public static string BJ() { return dal[122] ?? dam(122, 2963, 18); }
    public static string Bj() { return dal[123] ?? dam(123, 2981, 24); }
    public static string BK() { return dal[124] ?? dam(124, 3005, 26); }
    public static string Bk() { return dal[125] ?? dam(125, 3031, 18); }
    public static string BL() { return dal[126] ?? dam(126, 3049, 24); }
    public static string Bl() { return dal[127] ?? dam(127, 3073, 23); }
    public static string BM() { return dal[128] ?? dam(128, 3096, 27); }
    public static string Bm() { return dal[129] ?? dam(129, 3123, 18); }
    public static string BN() { return dal[130] ?? dam(130, 3141, 24); }
    public static string Bn() { return dal[131] ?? dam(131, 3165, 27); }
    public static string BO() { return dal[132] ?? dam(132, 3192, 26); }
    public static string Bo() { return dal[133] ?? dam(133, 3218, 19); }
    public static string BP() { return dal[134] ?? dam(134, 3237, 21); }
    public static string Bp() { return dal[135] ?? dam(135, 3258, 23); }
    public static string BQ() { return dal[136] ?? dam(136, 3281, 30); }
    public static string Bq() { return dal[137] ?? dam(137, 3311, 27); }
    public static string BR() { return dal[138] ?? dam(138, 3338, 27); }
    public static string Br() { return dal[139] ?? dam(139, 3365, 27); }
    public static string BS() { return dal[140] ?? dam(140, 3392, 20); }
    public static string Bs() { return dal[141] ?? dam(141, 3412, 24); }
    public static string BT() { return dal[142] ?? dam(142, 3436, 26); }
    public static string Bt() { return dal[143] ?? dam(143, 3462, 25); }
    public static string BU() { return dal[144] ?? dam(144, 3487, 23); }
    public static string Bu() { return dal[145] ?? dam(145, 3510, 26); }
    public static string BV() { return dal[146] ?? dam(146, 3536, 21); }
    public static string Bv() { return dal[147] ?? dam(147, 3557, 25); }
    public static string BW() { return dal[148] ?? dam(148, 3582, 27); }
    public static string Bw() { return dal[149] ?? dam(149, 3609, 28); }
    public static string BX() { return dal[150] ?? dam(150, 3637, 23); }
    public static string Bx() { return dal[151] ?? dam(151, 3660, 17); }
    public static string BY() { return dal[152] ?? dam(152, 3677, 25); }
    public static string By() { return dal[153] ?? dam(153, 3702, 27); }
    public static string BZ() { return dal[154] ?? dam(154, 3729, 19); }
    /// <summary>
    /// Slot 155 reads 38 bytes from 3748, and bA starts at 3748 + 38 = 3786.
    /// </summary>
    public static string Bz() { return dal[155] ?? dam(155, 3748, 38); }
    /// <summary>
    /// Slot 156 begins the lower-case-first two-letter run at byte 3786 and reads 35 bytes, up to
    /// 3820.
    /// </summary>
    public static string bA() { return dal[156] ?? dam(156, 3786, 35); }
    public static string ba() { return dal[157] ?? dam(157, 3821, 29); }
    public static string bB() { return dal[158] ?? dam(158, 3850, 20); }
    public static string bb() { return dal[159] ?? dam(159, 3870, 21); }
    public static string bC() { return dal[160] ?? dam(160, 3891, 21); }
    public static string bc() { return dal[161] ?? dam(161, 3912, 30); }
    public static string bD() { return dal[162] ?? dam(162, 3942, 20); }
    public static string bd() { return dal[163] ?? dam(163, 3962, 13); }
    public static string bE() { return dal[164] ?? dam(164, 3975, 18); }
    public static string be() { return dal[165] ?? dam(165, 3993, 28); }
    public static string bF() { return dal[166] ?? dam(166, 4021, 26); }
    public static string bf() { return dal[167] ?? dam(167, 4047, 28); }
    public static string bG() { return dal[168] ?? dam(168, 4075, 32); }
    public static string bg() { return dal[169] ?? dam(169, 4107, 21); }
    public static string bH() { return dal[170] ?? dam(170, 4128, 18); }
    public static string bh() { return dal[171] ?? dam(171, 4146, 18); }
    public static string bI() { return dal[172] ?? dam(172, 4164, 24); }
    public static string bi() { return dal[173] ?? dam(173, 4188, 20); }
    public static string bJ() { return dal[174] ?? dam(174, 4208, 17); }
    public static string bj() { return dal[175] ?? dam(175, 4225, 19); }
    public static string bK() { return dal[176] ?? dam(176, 4244, 25); }
    public static string bk() { return dal[177] ?? dam(177, 4269, 21); }
    public static string bL() { return dal[178] ?? dam(178, 4290, 28); }
    public static string bl() { return dal[179] ?? dam(179, 4318, 28); }
    public static string bM() { return dal[180] ?? dam(180, 4346, 28); }
    public static string bm() { return dal[181] ?? dam(181, 4374, 28); }
    public static string bN() { return dal[182] ?? dam(182, 4402, 24); }
    public static string bn() { return dal[183] ?? dam(183, 4426, 26); }
    public static string bO() { return dal[184] ?? dam(184, 4452, 28); }
    public static string bo() { return dal[185] ?? dam(185, 4480, 19); }
    public static string bP() { return dal[186] ?? dam(186, 4499, 29); }
    public static string bp() { return dal[187] ?? dam(187, 4528, 31); }
    public static string bQ() { return dal[188] ?? dam(188, 4559, 25); }
    public static string bq() { return dal[189] ?? dam(189, 4584, 19); }
    public static string bR() { return dal[190] ?? dam(190, 4603, 26); }
    public static string br() { return dal[191] ?? dam(191, 4629, 28); }
    public static string bS() { return dal[192] ?? dam(192, 4657, 20); }
    public static string bs() { return dal[193] ?? dam(193, 4677, 25); }
    /// <summary>
    /// Slot 194 reads 35 bytes at 4702, and bt follows at 4702 + 35 = 4737.
    /// </summary>
    public static string bT() { return dal[194] ?? dam(194, 4702, 35); }
    public static string bt() { return dal[195] ?? dam(195, 4737, 36); }
    public static string bU() { return dal[196] ?? dam(196, 4773, 33); }
    public static string bu() { return dal[197] ?? dam(197, 4806, 31); }
    public static string bV() { return dal[198] ?? dam(198, 4837, 31); }
    public static string bv() { return dal[199] ?? dam(199, 4868, 25); }
    public static string bW() { return dal[200] ?? dam(200, 4893, 25); }
    public static string bw() { return dal[201] ?? dam(201, 4918, 18); }
    public static string bX() { return dal[202] ?? dam(202, 4936, 30); }
    public static string bx() { return dal[203] ?? dam(203, 4966, 31); }
    public static string bY() { return dal[204] ?? dam(204, 4997, 19); }
    public static string by() { return dal[205] ?? dam(205, 5016, 28); }
    public static string bZ() { return dal[206] ?? dam(206, 5044, 26); }
    public static string bz() { return dal[207] ?? dam(207, 5070, 33); }
    /// <summary>
    /// Slot 208 starts at 5103, which is 5070 + 33 from bz, and reads 33 bytes.
    /// </summary>
    public static string CA() { return dal[208] ?? dam(208, 5103, 33); }
    public static string Ca() { return dal[209] ?? dam(209, 5136, 31); }
    public static string CB() { return dal[210] ?? dam(210, 5167, 31); }
    public static string Cb() { return dal[211] ?? dam(211, 5198, 24); }
    public static string CC() { return dal[212] ?? dam(212, 5222, 24); }
    public static string Cc() { return dal[213] ?? dam(213, 5246, 25); }
    public static string CD() { return dal[214] ?? dam(214, 5271, 25); }
    public static string Cd() { return dal[215] ?? dam(215, 5296, 23); }
    public static string CE() { return dal[216] ?? dam(216, 5319, 32); }
    public static string Ce() { return dal[217] ?? dam(217, 5351, 36); }
    public static string CF() { return dal[218] ?? dam(218, 5387, 18); }
    public static string Cf() { return dal[219] ?? dam(219, 5405, 20); }
    public static string CG() { return dal[220] ?? dam(220, 5425, 36); }
    public static string Cg() { return dal[221] ?? dam(221, 5461, 19); }
    public static string CH() { return dal[222] ?? dam(222, 5480, 22); }
    public static string Ch() { return dal[223] ?? dam(223, 5502, 14); }
    public static string CI() { return dal[224] ?? dam(224, 5516, 17); }
    public static string Ci() { return dal[225] ?? dam(225, 5533, 19); }
    public static string CJ() { return dal[226] ?? dam(226, 5552, 26); }
    public static string Cj() { return dal[227] ?? dam(227, 5578, 20); }
    public static string CK() { return dal[228] ?? dam(228, 5598, 27); }
    public static string Ck() { return dal[229] ?? dam(229, 5625, 38); }
    /// <summary>
    /// Slot 230 covers 34 bytes from 5663, so Cl begins at 5663 + 34 = 5697.
    /// </summary>
    public static string CL() { return dal[230] ?? dam(230, 5663, 34); }
    public static string Cl() { return dal[231] ?? dam(231, 5697, 34); }
    public static string CM() { return dal[232] ?? dam(232, 5731, 28); }
    public static string Cm() { return dal[233] ?? dam(233, 5759, 29); }
    public static string CN() { return dal[234] ?? dam(234, 5788, 34); }
    public static string Cn() { return dal[235] ?? dam(235, 5822, 29); }
    public static string CO() { return dal[236] ?? dam(236, 5851, 26); }
    public static string Co() { return dal[237] ?? dam(237, 5877, 21); }
    public static string CP() { return dal[238] ?? dam(238, 5898, 10); }
    public static string Cp() { return dal[239] ?? dam(239, 5908, 11); }
    public static string CQ() { return dal[240] ?? dam(240, 5919, 10); }
    public static string Cq() { return dal[241] ?? dam(241, 5929, 20); }
    /// <summary>
    /// A 4-byte slice at 5949 = 5929 + 20. Cr continues at 5953.
    /// </summary>
    public static string CR() { return dal[242] ?? dam(242, 5949, 4); }
    public static string Cr() { return dal[243] ?? dam(243, 5953, 20); }
    public static string CS() { return dal[244] ?? dam(244, 5973, 27); }
    public static string Cs() { return dal[245] ?? dam(245, 6000, 29); }
    public static string CT() { return dal[246] ?? dam(246, 6029, 21); }
    public static string Ct() { return dal[247] ?? dam(247, 6050, 28); }
    public static string CU() { return dal[248] ?? dam(248, 6078, 29); }
    public static string Cu() { return dal[249] ?? dam(249, 6107, 28); }
    public static string CV() { return dal[250] ?? dam(250, 6135, 36); }
    public static string Cv() { return dal[251] ?? dam(251, 6171, 34); }
    public static string CW() { return dal[252] ?? dam(252, 6205, 31); }
    public static string Cw() { return dal[253] ?? dam(253, 6236, 17); }
    public static string CX() { return dal[254] ?? dam(254, 6253, 19); }
    public static string Cx() { return dal[255] ?? dam(255, 6272, 26); }
    public static string CY() { return dal[256] ?? dam(256, 6298, 28); }
    public static string Cy() { return dal[257] ?? dam(257, 6326, 20); }
    public static string CZ() { return dal[258] ?? dam(258, 6346, 33); }
    public static string Cz() { return dal[259] ?? dam(259, 6379, 33); }
    public static string cA() { return dal[260] ?? dam(260, 6412, 22); }
    public static string ca() { return dal[261] ?? dam(261, 6434, 20); }
    public static string cB() { return dal[262] ?? dam(262, 6454, 26); }
    public static string cb() { return dal[263] ?? dam(263, 6480, 26); }
    public static string cC() { return dal[264] ?? dam(264, 6506, 23); }
    public static string cc() { return dal[265] ?? dam(265, 6529, 23); }
    public static string cD() { return dal[266] ?? dam(266, 6552, 17); }
    public static string cd() { return dal[267] ?? dam(267, 6569, 18); }
    public static string cE() { return dal[268] ?? dam(268, 6587, 24); }
    public static string ce() { return dal[269] ?? dam(269, 6611, 24); }
    public static string cF() { return dal[270] ?? dam(270, 6635, 11); }
    public static string cf() { return dal[271] ?? dam(271, 6646, 19); }
    public static string cG() { return dal[272] ?? dam(272, 6665, 23); }
    public static string cg() { return dal[273] ?? dam(273, 6688, 20); }
    public static string cH() { return dal[274] ?? dam(274, 6708, 25); }
    public static string ch() { return dal[275] ?? dam(275, 6733, 17); }
    public static string cI() { return dal[276] ?? dam(276, 6750, 16); }
    public static string ci() { return dal[277] ?? dam(277, 6766, 19); }
    public static string cJ() { return dal[278] ?? dam(278, 6785, 17); }
    public static string cj() { return dal[279] ?? dam(279, 6802, 27); }
    public static string cK() { return dal[280] ?? dam(280, 6829, 32); }
    public static string ck() { return dal[281] ?? dam(281, 6861, 20); }
    public static string cL() { return dal[282] ?? dam(282, 6881, 22); }
    public static string cl() { return dal[283] ?? dam(283, 6903, 24); }
    public static string cM() { return dal[284] ?? dam(284, 6927, 26); }
    public static string cm() { return dal[285] ?? dam(285, 6953, 22); }
    public static string cN() { return dal[286] ?? dam(286, 6975, 32); }
    /// <summary>
    /// Slot 287 reads 34 bytes from 7007, ending at 7040 so that cO starts at 7041.
    /// </summary>
    public static string cn() { return dal[287] ?? dam(287, 7007, 34); }
    public static string cO() { return dal[288] ?? dam(288, 7041, 17); }
    public static string co() { return dal[289] ?? dam(289, 7058, 15); }
    public static string cP() { return dal[290] ?? dam(290, 7073, 17); }
    public static string cp() { return dal[291] ?? dam(291, 7090, 26); }
    public static string cQ() { return dal[292] ?? dam(292, 7116, 17); }
    public static string cq() { return dal[293] ?? dam(293, 7133, 16); }
    public static string cR() { return dal[294] ?? dam(294, 7149, 27); }
    public static string cr() { return dal[295] ?? dam(295, 7176, 21); }
    public static string cS() { return dal[296] ?? dam(296, 7197, 35); }
    public static string cs() { return dal[297] ?? dam(297, 7232, 22); }
    public static string cT() { return dal[298] ?? dam(298, 7254, 32); }
    public static string ct() { return dal[299] ?? dam(299, 7286, 32); }
    public static string cU() { return dal[300] ?? dam(300, 7318, 23); }
    public static string cu() { return dal[301] ?? dam(301, 7341, 28); }
    public static string cV() { return dal[302] ?? dam(302, 7369, 22); }
    public static string cv() { return dal[303] ?? dam(303, 7391, 18); }
    public static string cW() { return dal[304] ?? dam(304, 7409, 32); }
    public static string cw() { return dal[305] ?? dam(305, 7441, 31); }
    public static string cX() { return dal[306] ?? dam(306, 7472, 36); }
    public static string cx() { return dal[307] ?? dam(307, 7508, 30); }
    public static string cY() { return dal[308] ?? dam(308, 7538, 14); }
    public static string cy() { return dal[309] ?? dam(309, 7552, 23); }
    public static string cZ() { return dal[310] ?? dam(310, 7575, 28); }
    public static string cz() { return dal[311] ?? dam(311, 7603, 28); }
    /// <summary>
    /// Slot 312 starts at 7631 (7603 + 28 from cz) and reads 14 bytes, up to 7644.
    /// </summary>
    public static string DA() { return dal[312] ?? dam(312, 7631, 14); }
    public static string Da() { return dal[313] ?? dam(313, 7645, 16); }
    public static string DB() { return dal[314] ?? dam(314, 7661, 23); }
    public static string Db() { return dal[315] ?? dam(315, 7684, 23); }
    public static string DC() { return dal[316] ?? dam(316, 7707, 31); }
    public static string Dc() { return dal[317] ?? dam(317, 7738, 16); }
    public static string DD() { return dal[318] ?? dam(318, 7754, 16); }
    public static string Dd() { return dal[319] ?? dam(319, 7770, 21); }
    public static string DE() { return dal[320] ?? dam(320, 7791, 29); }
    public static string De() { return dal[321] ?? dam(321, 7820, 28); }
    public static string DF() { return dal[322] ?? dam(322, 7848, 28); }
    public static string Df() { return dal[323] ?? dam(323, 7876, 27); }
    public static string DG() { return dal[324] ?? dam(324, 7903, 26); }
    public static string Dg() { return dal[325] ?? dam(325, 7929, 26); }
    public static string DH() { return dal[326] ?? dam(326, 7955, 19); }
    public static string Dh() { return dal[327] ?? dam(327, 7974, 14); }
    public static string DI() { return dal[328] ?? dam(328, 7988, 23); }
    public static string Di() { return dal[329] ?? dam(329, 8011, 25); }
    public static string DJ() { return dal[330] ?? dam(330, 8036, 13); }
    public static string Dj() { return dal[331] ?? dam(331, 8049, 22); }
    public static string DK() { return dal[332] ?? dam(332, 8071, 24); }
    public static string Dk() { return dal[333] ?? dam(333, 8095, 13); }
    public static string DL() { return dal[334] ?? dam(334, 8108, 20); }
    public static string Dl() { return dal[335] ?? dam(335, 8128, 24); }
    public static string DM() { return dal[336] ?? dam(336, 8152, 11); }
    public static string Dm() { return dal[337] ?? dam(337, 8163, 15); }
    public static string DN() { return dal[338] ?? dam(338, 8178, 17); }
    public static string Dn() { return dal[339] ?? dam(339, 8195, 15); }
    public static string DO() { return dal[340] ?? dam(340, 8210, 16); }
    public static string Do() { return dal[341] ?? dam(341, 8226, 23); }
    public static string DP() { return dal[342] ?? dam(342, 8249, 22); }
    public static string Dp() { return dal[343] ?? dam(343, 8271, 20); }
    public static string DQ() { return dal[344] ?? dam(344, 8291, 18); }
    public static string Dq() { return dal[345] ?? dam(345, 8309, 18); }
    public static string DR() { return dal[346] ?? dam(346, 8327, 19); }
    public static string Dr() { return dal[347] ?? dam(347, 8346, 20); }
    public static string DS() { return dal[348] ?? dam(348, 8366, 23); }
    public static string Ds() { return dal[349] ?? dam(349, 8389, 17); }
    public static string DT() { return dal[350] ?? dam(350, 8406, 14); }
    public static string Dt() { return dal[351] ?? dam(351, 8420, 15); }
    public static string DU() { return dal[352] ?? dam(352, 8435, 20); }
    public static string Du() { return dal[353] ?? dam(353, 8455, 14); }
    public static string DV() { return dal[354] ?? dam(354, 8469, 20); }
    public static string Dv() { return dal[355] ?? dam(355, 8489, 23); }
    /// <summary>
    /// Slots 356 and 357 are both 36 bytes long: 8512 + 36 = 8548 for Dw, and 8548 + 36 = 8584 for
    /// DX.
    /// </summary>
    public static string DW() { return dal[356] ?? dam(356, 8512, 36); }
    public static string Dw() { return dal[357] ?? dam(357, 8548, 36); }
    public static string DX() { return dal[358] ?? dam(358, 8584, 21); }
    public static string Dx() { return dal[359] ?? dam(359, 8605, 19); }
    public static string DY() { return dal[360] ?? dam(360, 8624, 11); }
    public static string Dy() { return dal[361] ?? dam(361, 8635, 28); }
    public static string DZ() { return dal[362] ?? dam(362, 8663, 24); }
    public static string Dz() { return dal[363] ?? dam(363, 8687, 24); }
    /// <summary>
    /// Slot 364 begins the d-prefixed run at 8711 (8687 + 24) and reads 16 bytes.
    /// </summary>
    public static string dA() { return dal[364] ?? dam(364, 8711, 16); }
    public static string da() { return dal[365] ?? dam(365, 8727, 31); }
    public static string dB() { return dal[366] ?? dam(366, 8758, 22); }
    public static string db() { return dal[367] ?? dam(367, 8780, 16); }
    public static string dC() { return dal[368] ?? dam(368, 8796, 26); }
    public static string dc() { return dal[369] ?? dam(369, 8822, 24); }
    public static string dD() { return dal[370] ?? dam(370, 8846, 38); }
    public static string dd() { return dal[371] ?? dam(371, 8884, 30); }
    public static string dE() { return dal[372] ?? dam(372, 8914, 29); }
    public static string de() { return dal[373] ?? dam(373, 8943, 28); }
    public static string dF() { return dal[374] ?? dam(374, 8971, 21); }
    public static string df() { return dal[375] ?? dam(375, 8992, 38); }
    public static string dG() { return dal[376] ?? dam(376, 9030, 38); }
    public static string dg() { return dal[377] ?? dam(377, 9068, 17); }
    public static string dH() { return dal[378] ?? dam(378, 9085, 31); }
    /// <summary>
    /// Slot 379 reads 42 bytes from 9116, so dI starts at 9116 + 42 = 9158.
    /// </summary>
    public static string dh() { return dal[379] ?? dam(379, 9116, 42); }
    public static string dI() { return dal[380] ?? dam(380, 9158, 28); }
    public static string di() { return dal[381] ?? dam(381, 9186, 20); }
    public static string dJ() { return dal[382] ?? dam(382, 9206, 28); }
    public static string dj() { return dal[383] ?? dam(383, 9234, 27); }
    public static string dK() { return dal[384] ?? dam(384, 9261, 19); }
    public static string dk() { return dal[385] ?? dam(385, 9280, 22); }
    public static string dL() { return dal[386] ?? dam(386, 9302, 16); }
    public static string dl() { return dal[387] ?? dam(387, 9318, 16); }
    public static string dM() { return dal[388] ?? dam(388, 9334, 26); }
    public static string dm() { return dal[389] ?? dam(389, 9360, 23); }
    public static string dN() { return dal[390] ?? dam(390, 9383, 19); }
    public static string dn() { return dal[391] ?? dam(391, 9402, 32); }
    public static string dO() { return dal[392] ?? dam(392, 9434, 32); }
    /// <summary>
    /// The @ prefix makes the keyword do usable as a method name. It reads slot 393, 33 bytes from
    /// 9466.
    /// </summary>
    public static string @do() { return dal[393] ?? dam(393, 9466, 33); }
    /// <summary>
    /// Slot 394 spans 41 bytes from 9499, ending at 9539, and dp starts at 9540.
    /// </summary>
    public static string dP() { return dal[394] ?? dam(394, 9499, 41); }
    public static string dp() { return dal[395] ?? dam(395, 9540, 25); }
    public static string dQ() { return dal[396] ?? dam(396, 9565, 25); }
    public static string dq() { return dal[397] ?? dam(397, 9590, 25); }
    public static string dR() { return dal[398] ?? dam(398, 9615, 27); }
    public static string dr() { return dal[399] ?? dam(399, 9642, 18); }
    public static string dS() { return dal[400] ?? dam(400, 9660, 18); }
    /// <summary>
    /// A 4-byte slice at 9678 = 9660 + 18; dT picks up at 9682.
    /// </summary>
    public static string ds() { return dal[401] ?? dam(401, 9678, 4); }
    public static string dT() { return dal[402] ?? dam(402, 9682, 12); }
    public static string dt() { return dal[403] ?? dam(403, 9694, 17); }
    public static string dU() { return dal[404] ?? dam(404, 9711, 19); }
    public static string du() { return dal[405] ?? dam(405, 9730, 15); }
    public static string dV() { return dal[406] ?? dam(406, 9745, 17); }
    public static string dv() { return dal[407] ?? dam(407, 9762, 26); }
    public static string dW() { return dal[408] ?? dam(408, 9788, 26); }
    public static string dw() { return dal[409] ?? dam(409, 9814, 30); }
    public static string dX() { return dal[410] ?? dam(410, 9844, 33); }
    public static string dx() { return dal[411] ?? dam(411, 9877, 25); }
    public static string dY() { return dal[412] ?? dam(412, 9902, 17); }
    public static string dy() { return dal[413] ?? dam(413, 9919, 25); }
    public static string dZ() { return dal[414] ?? dam(414, 9944, 21); }
    public static string dz() { return dal[415] ?? dam(415, 9965, 23); }
    /// <summary>
    /// Slot 416 starts the E-prefixed run at 9988 (9965 + 23) and reads 21 bytes.
    /// </summary>
    public static string EA() { return dal[416] ?? dam(416, 9988, 21); }
    /// <summary>
    /// 13 bytes at 10009, so EB starts at 10009 + 13 = 10022.
    /// </summary>
    public static string Ea() { return dal[417] ?? dam(417, 10009, 13); }
    public static string EB() { return dal[418] ?? dam(418, 10022, 26); }
    public static string Eb() { return dal[419] ?? dam(419, 10048, 20); }
    public static string EC() { return dal[420] ?? dam(420, 10068, 19); }
    public static string Ec() { return dal[421] ?? dam(421, 10087, 30); }
    public static string ED() { return dal[422] ?? dam(422, 10117, 30); }
    public static string Ed() { return dal[423] ?? dam(423, 10147, 29); }
    public static string EE() { return dal[424] ?? dam(424, 10176, 31); }
    public static string Ee() { return dal[425] ?? dam(425, 10207, 25); }
    public static string EF() { return dal[426] ?? dam(426, 10232, 17); }
    public static string Ef() { return dal[427] ?? dam(427, 10249, 20); }
    public static string EG() { return dal[428] ?? dam(428, 10269, 20); }
    public static string Eg() { return dal[429] ?? dam(429, 10289, 22); }
    public static string EH() { return dal[430] ?? dam(430, 10311, 29); }
    public static string Eh() { return dal[431] ?? dam(431, 10340, 19); }
    /// <summary>
    /// Slot 432 covers 32 bytes from 10359, and Ei starts at 10359 + 32 = 10391.
    /// </summary>
    public static string EI() { return dal[432] ?? dam(432, 10359, 32); }
    public static string Ei() { return dal[433] ?? dam(433, 10391, 19); }
    public static string EJ() { return dal[434] ?? dam(434, 10410, 16); }
    public static string Ej() { return dal[435] ?? dam(435, 10426, 15); }
    public static string EK() { return dal[436] ?? dam(436, 10441, 26); }
    public static string Ek() { return dal[437] ?? dam(437, 10467, 27); }
    public static string EL() { return dal[438] ?? dam(438, 10494, 21); }
    public static string El() { return dal[439] ?? dam(439, 10515, 28); }
    public static string EM() { return dal[440] ?? dam(440, 10543, 19); }
    public static string Em() { return dal[441] ?? dam(441, 10562, 31); }
    public static string EN() { return dal[442] ?? dam(442, 10593, 11); }
    public static string En() { return dal[443] ?? dam(443, 10604, 16); }
    public static string EO() { return dal[444] ?? dam(444, 10620, 33); }
    public static string Eo() { return dal[445] ?? dam(445, 10653, 18); }
    public static string EP() { return dal[446] ?? dam(446, 10671, 29); }
    public static string Ep() { return dal[447] ?? dam(447, 10700, 22); }
    public static string EQ() { return dal[448] ?? dam(448, 10722, 23); }
    public static string Eq() { return dal[449] ?? dam(449, 10745, 17); }
    /// <summary>
    /// Last slot with a non-empty slice, bytes 10762 through 10781. The packed data ends at 10762 +
    /// 20 = 10782, the offset that every later accessor reuses.
    /// </summary>
    public static string ER() { return dal[450] ?? dam(450, 10762, 20); }
    /// <summary>
    /// Accessors the code reads beyond slot 450; their slices are not in this repository either.
    /// </summary>
    public static string FP() { return dal[451] ?? dam(451, 10782, 0); }
    /// <summary>
    /// Reads zero bytes at 10782. GetString accepts an offset equal to the array length when the
    /// count is zero, so dak needs at least 10782 bytes here. The call returns an empty string,
    /// which stays cached in slot 452.
    /// </summary>
    public static string Fg() { return dal[452] ?? dam(452, 10782, 0); }
    public static string Hl() { return dal[453] ?? dam(453, 10782, 0); }
    public static string Hv() { return dal[454] ?? dam(454, 10782, 0); }
    public static string IG() { return dal[455] ?? dam(455, 10782, 0); }
    public static string IU() { return dal[456] ?? dam(456, 10782, 0); }
    public static string IV() { return dal[457] ?? dam(457, 10782, 0); }
    /// <summary>
    /// Slots 451 through 482 all use the same zero-length slice at 10782, so each returns an equal
    /// empty string. Each still has its own dal entry and decodes only once.
    /// </summary>
    public static string IW() { return dal[458] ?? dam(458, 10782, 0); }
    public static string IX() { return dal[459] ?? dam(459, 10782, 0); }
    public static string IY() { return dal[460] ?? dam(460, 10782, 0); }
    public static string IZ() { return dal[461] ?? dam(461, 10782, 0); }
    public static string If() { return dal[462] ?? dam(462, 10782, 0); }
    public static string Ig() { return dal[463] ?? dam(463, 10782, 0); }
    public static string Iu() { return dal[464] ?? dam(464, 10782, 0); }
    public static string Iv() { return dal[465] ?? dam(465, 10782, 0); }
    public static string Iw() { return dal[466] ?? dam(466, 10782, 0); }
    public static string Ix() { return dal[467] ?? dam(467, 10782, 0); }
    public static string Iy() { return dal[468] ?? dam(468, 10782, 0); }
    public static string Iz() { return dal[469] ?? dam(469, 10782, 0); }
    /// <summary>
    /// Slot 470 shares the zero-length slice. Its first call decodes nothing and stores an empty,
    /// non-null string, so every later call returns from the cache.
    /// </summary>
    public static string JF() { return dal[470] ?? dam(470, 10782, 0); }
    public static string JG() { return dal[471] ?? dam(471, 10782, 0); }
    public static string Jf() { return dal[472] ?? dam(472, 10782, 0); }
    public static string Jg() { return dal[473] ?? dam(473, 10782, 0); }
    /// <summary>
    /// Slot 474 follows the same zero-length pattern as its neighbours, with index 474 both checked
    /// and passed to dam.
    /// </summary>
    public static string fj() { return dal[474] ?? dam(474, 10782, 0); }
    public static string iA() { return dal[475] ?? dam(475, 10782, 0); }
    public static string iB() { return dal[476] ?? dam(476, 10782, 0); }
    public static string iC() { return dal[477] ?? dam(477, 10782, 0); }
    public static string iD() { return dal[478] ?? dam(478, 10782, 0); }
    public static string ia() { return dal[479] ?? dam(479, 10782, 0); }
    public static string ib() { return dal[480] ?? dam(480, 10782, 0); }
    public static string ic() { return dal[481] ?? dam(481, 10782, 0); }
    /// <summary>
    /// Highest slot read by any accessor, index 482, which is why dal must have at least 483
    /// elements.
    /// </summary>
    public static string id() { return dal[482] ?? dam(482, 10782, 0); }
}
