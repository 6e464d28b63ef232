/*
 * Turns fixed byte ranges of one shared UTF-8 buffer into strings the first time each is asked
 * for, and keeps each result for later calls. Every numbered accessor names a slot in Cache plus a
 * starting offset and a byte count in EncodedData. When the slot is still null, the accessor calls
 * DecodeString, which decodes that range, stores the text in the same slot and returns it. From
 * then on the accessor returns the stored string without reading the buffer again. Both static
 * arrays must be assigned before the first accessor runs, because nothing in this class sets them.
 */
using System.Text;

namespace App
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal partial class StringTable
    {
        /// <summary>
        /// Holds the UTF-8 bytes of every entry, packed end to end in slot order. Each entry's
        /// offset equals the previous offset plus the previous length: entry 0 covers bytes 0–2,
        /// entry 1 covers bytes 3–14, and the last entry, 416, covers bytes 5361–5400. The array
        /// therefore needs at least 5401 bytes. With a shorter array, the entries past its end
        /// throw ArgumentOutOfRangeException from GetString, and a null array throws
        /// ArgumentNullException on the first decode. This class only reads the array and never
        /// writes to it.
        /// </summary>
        internal static byte[] EncodedData;
        /// <summary>
        /// Has one slot per accessor, for indices 0 through 416, so the array needs at least 417
        /// elements. A smaller array makes the higher accessors throw IndexOutOfRangeException, and
        /// a null array makes every accessor throw NullReferenceException before any decoding
        /// starts. A null slot means the entry has not been decoded yet, and DecodeString fills it.
        /// Nothing here clears a slot, so a filled slot is reused for the life of the array.
        /// Assigning a fresh array of nulls makes each entry decode again on its next access.
        /// </summary>
        internal static string[] Cache;
        /// <summary>
        /// The ?? operator reads the slot first and calls DecodeString only when the slot is null.
        /// Entry 0 is the 3 bytes at offsets 0, 1 and 2. The first call finds Cache[0] null,
        /// decodes those bytes, stores the result and returns it; a second call returns that same
        /// string object. No lock guards the check and the write. Two threads arriving together may
        /// both decode, but both build their text from the same bytes, so the content matches even
        /// if the instances differ.
        /// </summary>
        public static string CachedText0() { return Cache[0] ?? DecodeString(0, 0, 3); }
        /// <summary>
        /// The slot number is passed twice, once to read Cache and once as DecodeString's index,
        /// and the two must agree. If DecodeString were given another slot's index, the text would
        /// be stored there while this slot stayed null, and every call would decode again. Offset 3
        /// follows from entry 0 (0 + 3). This entry's 12 bytes end at 14, so the next entry starts
        /// at 15.
        /// </summary>
        public static string CachedText1() { return Cache[1] ?? DecodeString(1, 3, 12); }
        /// <summary>
        /// Lengths count bytes, not characters. UTF-8 uses one byte for an ASCII character and two
        /// to four bytes for others. These 9 bytes (15 through 23) therefore decode to at most 9
        /// characters, and to fewer if any multi-byte sequence is present.
        /// </summary>
        public static string CachedText2() { return Cache[2] ?? DecodeString(2, 15, 9); }
        public static string CachedText3() { return Cache[3] ?? DecodeString(3, 24, 11); }
        public static string CachedText4() { return Cache[4] ?? DecodeString(4, 35, 7); }
        public static string CachedText5() { return Cache[5] ?? DecodeString(5, 42, 11); }
        public static string CachedText6() { return Cache[6] ?? DecodeString(6, 53, 3); }
        public static string CachedText7() { return Cache[7] ?? DecodeString(7, 56, 10); }
        public static string CachedText8() { return Cache[8] ?? DecodeString(8, 66, 11); }
        /// <summary>
        /// Traced: 77 + 10 gives the span 77–86, and entry 10 on the next line starts at 87.
        /// Changing the length of any one entry shifts the offsets of every entry after it, so the
        /// later offsets must be updated together with the bytes.
        /// </summary>
        public static string CachedText9() { return Cache[9] ?? DecodeString(9, 77, 10); }
        public static string CachedText10() { return Cache[10] ?? DecodeString(10, 87, 11); }
        public static string CachedText11() { return Cache[11] ?? DecodeString(11, 98, 10); }
        public static string CachedText12() { return Cache[12] ?? DecodeString(12, 108, 11); }
        public static string CachedText13() { return Cache[13] ?? DecodeString(13, 119, 10); }
        public static string CachedText14() { return Cache[14] ?? DecodeString(14, 129, 11); }
        public static string CachedText15() { return Cache[15] ?? DecodeString(15, 140, 4); }
        public static string CachedText16() { return Cache[16] ?? DecodeString(16, 144, 6); }
        public static string CachedText17() { return Cache[17] ?? DecodeString(17, 150, 8); }
        public static string CachedText18() { return Cache[18] ?? DecodeString(18, 158, 5); }
        public static string CachedText19() { return Cache[19] ?? DecodeString(19, 163, 7); }
        public static string CachedText20() { return Cache[20] ?? DecodeString(20, 170, 7); }
        public static string CachedText21() { return Cache[21] ?? DecodeString(21, 177, 4); }
        public static string CachedText22() { return Cache[22] ?? DecodeString(22, 181, 8); }
        public static string CachedText23() { return Cache[23] ?? DecodeString(23, 189, 9); }
        /// <summary>
        /// A 2-byte span such as 198–199 holds either two one-byte characters or one two-byte
        /// character. The decoder decides which from the bytes themselves, so the accessor needs
        /// nothing beyond the offset and the count.
        /// </summary>
        public static string CachedText24() { return Cache[24] ?? DecodeString(24, 198, 2); }
        public static string CachedText25() { return Cache[25] ?? DecodeString(25, 200, 7); }
        public static string CachedText26() { return Cache[26] ?? DecodeString(26, 207, 9); }
        public static string CachedText27() { return Cache[27] ?? DecodeString(27, 216, 10); }
        public static string CachedText28() { return Cache[28] ?? DecodeString(28, 226, 8); }
        public static string CachedText29() { return Cache[29] ?? DecodeString(29, 234, 3); }
        public static string CachedText30() { return Cache[30] ?? DecodeString(30, 237, 3); }
        public static string CachedText31() { return Cache[31] ?? DecodeString(31, 240, 8); }
        /// <summary>
        /// A 15-byte span, 248 through 262. The following entry starts at 263 (248 + 15), which
        /// keeps the packing gap-free.
        /// </summary>
        public static string CachedText32() { return Cache[32] ?? DecodeString(32, 248, 15); }
        public static string CachedText33() { return Cache[33] ?? DecodeString(33, 263, 10); }
        public static string CachedText34() { return Cache[34] ?? DecodeString(34, 273, 11); }
        public static string CachedText35() { return Cache[35] ?? DecodeString(35, 284, 6); }
        public static string CachedText36() { return Cache[36] ?? DecodeString(36, 290, 6); }
        public static string CachedText37() { return Cache[37] ?? DecodeString(37, 296, 5); }
        public static string CachedText38() { return Cache[38] ?? DecodeString(38, 301, 8); }
        public static string CachedText39() { return Cache[39] ?? DecodeString(39, 309, 4); }
        public static string CachedText40() { return Cache[40] ?? DecodeString(40, 313, 17); }
        public static string CachedText41() { return Cache[41] ?? DecodeString(41, 330, 4); }
        /// <summary>
        /// This 38-byte span, 334 through 371, is much longer than its neighbours, yet it is
        /// decoded and cached like any other entry. Entry 43 then begins at 372, which is 334 + 38.
        /// </summary>
        public static string CachedText42() { return Cache[42] ?? DecodeString(42, 334, 38); }
        public static string CachedText43() { return Cache[43] ?? DecodeString(43, 372, 4); }
        public static string CachedText44() { return Cache[44] ?? DecodeString(44, 376, 8); }
        public static string CachedText45() { return Cache[45] ?? DecodeString(45, 384, 6); }
        public static string CachedText46() { return Cache[46] ?? DecodeString(46, 390, 4); }
        public static string CachedText47() { return Cache[47] ?? DecodeString(47, 394, 6); }
        public static string CachedText48() { return Cache[48] ?? DecodeString(48, 400, 4); }
        /// <summary>
        /// A 2-byte entry at 404–405. Entry 50 follows at 406, so a change to these two bytes must
        /// not spill into the next span.
        /// </summary>
        public static string CachedText49() { return Cache[49] ?? DecodeString(49, 404, 2); }
        public static string CachedText50() { return Cache[50] ?? DecodeString(50, 406, 8); }
        public static string CachedText51() { return Cache[51] ?? DecodeString(51, 414, 10); }
        public static string CachedText52() { return Cache[52] ?? DecodeString(52, 424, 4); }
        public static string CachedText53() { return Cache[53] ?? DecodeString(53, 428, 6); }
        public static string CachedText54() { return Cache[54] ?? DecodeString(54, 434, 8); }
        public static string CachedText55() { return Cache[55] ?? DecodeString(55, 442, 9); }
        public static string CachedText56() { return Cache[56] ?? DecodeString(56, 451, 4); }
        public static string CachedText57() { return Cache[57] ?? DecodeString(57, 455, 8); }
        public static string CachedText58() { return Cache[58] ?? DecodeString(58, 463, 7); }
        public static string CachedText59() { return Cache[59] ?? DecodeString(59, 470, 7); }
        public static string CachedText60() { return Cache[60] ?? DecodeString(60, 477, 3); }
        public static string CachedText61() { return Cache[61] ?? DecodeString(61, 480, 3); }
        public static string CachedText62() { return Cache[62] ?? DecodeString(62, 483, 2); }
        public static string CachedText63() { return Cache[63] ?? DecodeString(63, 485, 5); }
        public static string CachedText64() { return Cache[64] ?? DecodeString(64, 490, 2); }
        public static string CachedText65() { return Cache[65] ?? DecodeString(65, 492, 4); }
        public static string CachedText66() { return Cache[66] ?? DecodeString(66, 496, 6); }
        public static string CachedText67() { return Cache[67] ?? DecodeString(67, 502, 7); }
        public static string CachedText68() { return Cache[68] ?? DecodeString(68, 509, 8); }
        public static string CachedText69() { return Cache[69] ?? DecodeString(69, 517, 11); }
        public static string CachedText70() { return Cache[70] ?? DecodeString(70, 528, 9); }
        public static string CachedText71() { return Cache[71] ?? DecodeString(71, 537, 9); }
        public static string CachedText72() { return Cache[72] ?? DecodeString(72, 546, 6); }
        public static string CachedText73() { return Cache[73] ?? DecodeString(73, 552, 10); }
        public static string CachedText74() { return Cache[74] ?? DecodeString(74, 562, 6); }
        public static string CachedText75() { return Cache[75] ?? DecodeString(75, 568, 8); }
        public static string CachedText76() { return Cache[76] ?? DecodeString(76, 576, 9); }
        public static string CachedText77() { return Cache[77] ?? DecodeString(77, 585, 11); }
        public static string CachedText78() { return Cache[78] ?? DecodeString(78, 596, 5); }
        public static string CachedText79() { return Cache[79] ?? DecodeString(79, 601, 10); }
        public static string CachedText80() { return Cache[80] ?? DecodeString(80, 611, 8); }
        public static string CachedText81() { return Cache[81] ?? DecodeString(81, 619, 7); }
        public static string CachedText82() { return Cache[82] ?? DecodeString(82, 626, 4); }
        public static string CachedText83() { return Cache[83] ?? DecodeString(83, 630, 10); }
        /// <summary>
        /// A count of 0 makes GetString return an empty string without reading any byte. That
        /// result is not null, so it is stored and later calls return it through ??. Because the
        /// span is empty, it takes up no room in the buffer.
        /// </summary>
        public static string CachedText84() { return Cache[84] ?? DecodeString(84, 640, 0); }
        /// <summary>
        /// Starts at 640, the same offset as entry 84, because 640 + 0 = 640. The two entries share
        /// a starting point but no bytes; this one reads 640 through 649.
        /// </summary>
        public static string CachedText85() { return Cache[85] ?? DecodeString(85, 640, 10); }
        public static string CachedText86() { return Cache[86] ?? DecodeString(86, 650, 8); }
        public static string CachedText87() { return Cache[87] ?? DecodeString(87, 658, 6); }
        public static string CachedText88() { return Cache[88] ?? DecodeString(88, 664, 13); }
        public static string CachedText89() { return Cache[89] ?? DecodeString(89, 677, 5); }
        public static string CachedText90() { return Cache[90] ?? DecodeString(90, 682, 9); }
        public static string CachedText91() { return Cache[91] ?? DecodeString(91, 691, 12); }
        public static string CachedText92() { return Cache[92] ?? DecodeString(92, 703, 13); }
        public static string CachedText93() { return Cache[93] ?? DecodeString(93, 716, 16); }
        public static string CachedText94() { return Cache[94] ?? DecodeString(94, 732, 17); }
        /// <summary>
        /// A 42-byte span, 749–790. Entry 96 on the next line picks up at 791.
        /// </summary>
        public static string CachedText95() { return Cache[95] ?? DecodeString(95, 749, 42); }
        /// <summary>
        /// A 45-byte span, 791–835, followed by entry 97 at 836. Longer spans cost more time on
        /// their first decode only, since later calls go straight to the cached string.
        /// </summary>
        public static string CachedText96() { return Cache[96] ?? DecodeString(96, 791, 45); }
        public static string CachedText97() { return Cache[97] ?? DecodeString(97, 836, 8); }
        public static string CachedText98() { return Cache[98] ?? DecodeString(98, 844, 12); }
        public static string CachedText99() { return Cache[99] ?? DecodeString(99, 856, 4); }
        public static string CachedText100() { return Cache[100] ?? DecodeString(100, 860, 5); }
        public static string CachedText101() { return Cache[101] ?? DecodeString(101, 865, 4); }
        public static string CachedText102() { return Cache[102] ?? DecodeString(102, 869, 8); }
        public static string CachedText103() { return Cache[103] ?? DecodeString(103, 877, 7); }
        public static string CachedText104() { return Cache[104] ?? DecodeString(104, 884, 12); }
        public static string CachedText105() { return Cache[105] ?? DecodeString(105, 896, 10); }
        public static string CachedText106() { return Cache[106] ?? DecodeString(106, 906, 15); }
        public static string CachedText107() { return Cache[107] ?? DecodeString(107, 921, 13); }
        public static string CachedText108() { return Cache[108] ?? DecodeString(108, 934, 18); }
        public static string CachedText109() { return Cache[109] ?? DecodeString(109, 952, 5); }
        public static string CachedText110() { return Cache[110] ?? DecodeString(110, 957, 20); }
        public static string CachedText111() { return Cache[111] ?? DecodeString(111, 977, 21); }
        /// <summary>
        /// The largest span in this class: 119 bytes from 998 through 1116. The next entry starts
        /// at 998 + 119 = 1117.
        /// </summary>
        public static string CachedText112() { return Cache[112] ?? DecodeString(112, 998, 119); }
        public static string CachedText113() { return Cache[113] ?? DecodeString(113, 1117, 6); }
        public static string CachedText114() { return Cache[114] ?? DecodeString(114, 1123, 5); }
        public static string CachedText115() { return Cache[115] ?? DecodeString(115, 1128, 14); }
        public static string CachedText116() { return Cache[116] ?? DecodeString(116, 1142, 11); }
        public static string CachedText117() { return Cache[117] ?? DecodeString(117, 1153, 12); }
        public static string CachedText118() { return Cache[118] ?? DecodeString(118, 1165, 20); }
        public static string CachedText119() { return Cache[119] ?? DecodeString(119, 1185, 27); }
        public static string CachedText120() { return Cache[120] ?? DecodeString(120, 1212, 16); }
        public static string CachedText121() { return Cache[121] ?? DecodeString(121, 1228, 9); }
        public static string CachedText122() { return Cache[122] ?? DecodeString(122, 1237, 25); }
        public static string CachedText123() { return Cache[123] ?? DecodeString(123, 1262, 12); }
        public static string CachedText124() { return Cache[124] ?? DecodeString(124, 1274, 8); }
        public static string CachedText125() { return Cache[125] ?? DecodeString(125, 1282, 20); }
        public static string CachedText126() { return Cache[126] ?? DecodeString(126, 1302, 19); }
        public static string CachedText127() { return Cache[127] ?? DecodeString(127, 1321, 25); }
        public static string CachedText128() { return Cache[128] ?? DecodeString(128, 1346, 19); }
        /// <summary>
        /// A single byte. It decodes to one character when the byte is a complete one-byte
        /// sequence. Encoding.UTF8 replaces invalid or incomplete input with U+FFFD rather than
        /// throwing, so a lone lead byte of a multi-byte sequence would come back as that
        /// replacement character.
        /// </summary>
        public static string CachedText129() { return Cache[129] ?? DecodeString(129, 1365, 1); }
        public static string CachedText130() { return Cache[130] ?? DecodeString(130, 1366, 13); }
        public static string CachedText131() { return Cache[131] ?? DecodeString(131, 1379, 1); }
        public static string CachedText132() { return Cache[132] ?? DecodeString(132, 1380, 15); }
        public static string CachedText133() { return Cache[133] ?? DecodeString(133, 1395, 1); }
        public static string CachedText134() { return Cache[134] ?? DecodeString(134, 1396, 19); }
        public static string CachedText135() { return Cache[135] ?? DecodeString(135, 1415, 20); }
        public static string CachedText136() { return Cache[136] ?? DecodeString(136, 1435, 9); }
        public static string CachedText137() { return Cache[137] ?? DecodeString(137, 1444, 20); }
        /// <summary>
        /// A 51-byte span, 1464–1514. It is followed by a one-byte entry at 1515.
        /// </summary>
        public static string CachedText138() { return Cache[138] ?? DecodeString(138, 1464, 51); }
        public static string CachedText139() { return Cache[139] ?? DecodeString(139, 1515, 1); }
        /// <summary>
        /// A 58-byte span, 1516–1573. Entry 141 continues at 1574 with 50 bytes, ending at 1623.
        /// </summary>
        public static string CachedText140() { return Cache[140] ?? DecodeString(140, 1516, 58); }
        public static string CachedText141() { return Cache[141] ?? DecodeString(141, 1574, 50); }
        /// <summary>
        /// A 67-byte span, 1624–1690, followed by two one-byte entries at 1691 and 1692.
        /// </summary>
        public static string CachedText142() { return Cache[142] ?? DecodeString(142, 1624, 67); }
        /// <summary>
        /// This one-byte entry (1691) and the next one (1692) sit side by side. Each span must
        /// start and end on a character boundary, because GetString decodes each range on its own:
        /// if a multi-byte character were split between two spans, each fragment would decode as
        /// U+FFFD.
        /// </summary>
        public static string CachedText143() { return Cache[143] ?? DecodeString(143, 1691, 1); }
        public static string CachedText144() { return Cache[144] ?? DecodeString(144, 1692, 1); }
        public static string CachedText145() { return Cache[145] ?? DecodeString(145, 1693, 33); }
        public static string CachedText146() { return Cache[146] ?? DecodeString(146, 1726, 14); }
        public static string CachedText147() { return Cache[147] ?? DecodeString(147, 1740, 30); }
        public static string CachedText148() { return Cache[148] ?? DecodeString(148, 1770, 2); }
        public static string CachedText149() { return Cache[149] ?? DecodeString(149, 1772, 1); }
        public static string CachedText150() { return Cache[150] ?? DecodeString(150, 1773, 27); }
        public static string CachedText151() { return Cache[151] ?? DecodeString(151, 1800, 19); }
        public static string CachedText152() { return Cache[152] ?? DecodeString(152, 1819, 11); }
        /// <summary>
        /// A 55-byte span, 1830–1884. Entry 154 follows at 1885.
        /// </summary>
        public static string CachedText153() { return Cache[153] ?? DecodeString(153, 1830, 55); }
        public static string CachedText154() { return Cache[154] ?? DecodeString(154, 1885, 22); }
        public static string CachedText155() { return Cache[155] ?? DecodeString(155, 1907, 53); }
        public static string CachedText156() { return Cache[156] ?? DecodeString(156, 1960, 11); }
        public static string CachedText157() { return Cache[157] ?? DecodeString(157, 1971, 24); }
        public static string CachedText158() { return Cache[158] ?? DecodeString(158, 1995, 19); }
        public static string CachedText159() { return Cache[159] ?? DecodeString(159, 2014, 10); }
        public static string CachedText160() { return Cache[160] ?? DecodeString(160, 2024, 8); }
        public static string CachedText161() { return Cache[161] ?? DecodeString(161, 2032, 5); }
        public static string CachedText162() { return Cache[162] ?? DecodeString(162, 2037, 12); }
        public static string CachedText163() { return Cache[163] ?? DecodeString(163, 2049, 19); }
        public static string CachedText164() { return Cache[164] ?? DecodeString(164, 2068, 2); }
        public static string CachedText165() { return Cache[165] ?? DecodeString(165, 2070, 10); }
        public static string CachedText166() { return Cache[166] ?? DecodeString(166, 2080, 20); }
        /// <summary>
        /// Starts a run of short entries, 1 to 3 bytes each, from 2100 through 2115. Offsets
        /// advance by the exact length: 2100, 2101, 2103, 2104, 2106, 2108, 2109, 2112, 2113, 2114.
        /// </summary>
        public static string CachedText167() { return Cache[167] ?? DecodeString(167, 2100, 1); }
        public static string CachedText168() { return Cache[168] ?? DecodeString(168, 2101, 2); }
        public static string CachedText169() { return Cache[169] ?? DecodeString(169, 2103, 1); }
        public static string CachedText170() { return Cache[170] ?? DecodeString(170, 2104, 2); }
        public static string CachedText171() { return Cache[171] ?? DecodeString(171, 2106, 2); }
        public static string CachedText172() { return Cache[172] ?? DecodeString(172, 2108, 1); }
        public static string CachedText173() { return Cache[173] ?? DecodeString(173, 2109, 3); }
        public static string CachedText174() { return Cache[174] ?? DecodeString(174, 2112, 1); }
        public static string CachedText175() { return Cache[175] ?? DecodeString(175, 2113, 1); }
        public static string CachedText176() { return Cache[176] ?? DecodeString(176, 2114, 2); }
        public static string CachedText177() { return Cache[177] ?? DecodeString(177, 2116, 11); }
        public static string CachedText178() { return Cache[178] ?? DecodeString(178, 2127, 19); }
        /// <summary>
        /// A 35-byte span, 2146–2180. Entry 180 follows at 2181.
        /// </summary>
        public static string CachedText179() { return Cache[179] ?? DecodeString(179, 2146, 35); }
        public static string CachedText180() { return Cache[180] ?? DecodeString(180, 2181, 8); }
        public static string CachedText181() { return Cache[181] ?? DecodeString(181, 2189, 1); }
        public static string CachedText182() { return Cache[182] ?? DecodeString(182, 2190, 6); }
        public static string CachedText183() { return Cache[183] ?? DecodeString(183, 2196, 8); }
        public static string CachedText184() { return Cache[184] ?? DecodeString(184, 2204, 10); }
        public static string CachedText185() { return Cache[185] ?? DecodeString(185, 2214, 9); }
        public static string CachedText186() { return Cache[186] ?? DecodeString(186, 2223, 13); }
        public static string CachedText187() { return Cache[187] ?? DecodeString(187, 2236, 38); }
        public static string CachedText188() { return Cache[188] ?? DecodeString(188, 2274, 14); }
        public static string CachedText189() { return Cache[189] ?? DecodeString(189, 2288, 30); }
        public static string CachedText190() { return Cache[190] ?? DecodeString(190, 2318, 34); }
        public static string CachedText191() { return Cache[191] ?? DecodeString(191, 2352, 1); }
        public static string CachedText192() { return Cache[192] ?? DecodeString(192, 2353, 25); }
        /// <summary>
        /// This entry and the next both use 38 bytes: 2378–2415 and 2416–2453. Equal lengths say
        /// nothing about the content, since each range is decoded separately.
        /// </summary>
        public static string CachedText193() { return Cache[193] ?? DecodeString(193, 2378, 38); }
        public static string CachedText194() { return Cache[194] ?? DecodeString(194, 2416, 38); }
        public static string CachedText195() { return Cache[195] ?? DecodeString(195, 2454, 31); }
        public static string CachedText196() { return Cache[196] ?? DecodeString(196, 2485, 28); }
        public static string CachedText197() { return Cache[197] ?? DecodeString(197, 2513, 22); }
        public static string CachedText198() { return Cache[198] ?? DecodeString(198, 2535, 30); }
        public static string CachedText199() { return Cache[199] ?? DecodeString(199, 2565, 8); }
        public static string CachedText200() { return Cache[200] ?? DecodeString(200, 2573, 7); }
        public static string CachedText201() { return Cache[201] ?? DecodeString(201, 2580, 8); }
        public static string CachedText202() { return Cache[202] ?? DecodeString(202, 2588, 4); }
        public static string CachedText203() { return Cache[203] ?? DecodeString(203, 2592, 5); }
        public static string CachedText204() { return Cache[204] ?? DecodeString(204, 2597, 16); }
        public static string CachedText205() { return Cache[205] ?? DecodeString(205, 2613, 12); }
        public static string CachedText206() { return Cache[206] ?? DecodeString(206, 2625, 11); }
        public static string CachedText207() { return Cache[207] ?? DecodeString(207, 2636, 4); }
        public static string CachedText208() { return Cache[208] ?? DecodeString(208, 2640, 30); }
        public static string CachedText209() { return Cache[209] ?? DecodeString(209, 2670, 11); }
        public static string CachedText210() { return Cache[210] ?? DecodeString(210, 2681, 15); }
        public static string CachedText211() { return Cache[211] ?? DecodeString(211, 2696, 8); }
        public static string CachedText212() { return Cache[212] ?? DecodeString(212, 2704, 17); }
        public static string CachedText213() { return Cache[213] ?? DecodeString(213, 2721, 7); }
        public static string CachedText214() { return Cache[214] ?? DecodeString(214, 2728, 20); }
        public static string CachedText215() { return Cache[215] ?? DecodeString(215, 2748, 9); }
        public static string CachedText216() { return Cache[216] ?? DecodeString(216, 2757, 9); }
        public static string CachedText217() { return Cache[217] ?? DecodeString(217, 2766, 11); }
        public static string CachedText218() { return Cache[218] ?? DecodeString(218, 2777, 10); }
        public static string CachedText219() { return Cache[219] ?? DecodeString(219, 2787, 10); }
        public static string CachedText220() { return Cache[220] ?? DecodeString(220, 2797, 11); }
        public static string CachedText221() { return Cache[221] ?? DecodeString(221, 2808, 10); }
        public static string CachedText222() { return Cache[222] ?? DecodeString(222, 2818, 11); }
        public static string CachedText223() { return Cache[223] ?? DecodeString(223, 2829, 4); }
        public static string CachedText224() { return Cache[224] ?? DecodeString(224, 2833, 4); }
        public static string CachedText225() { return Cache[225] ?? DecodeString(225, 2837, 6); }
        public static string CachedText226() { return Cache[226] ?? DecodeString(226, 2843, 6); }
        public static string CachedText227() { return Cache[227] ?? DecodeString(227, 2849, 5); }
        public static string CachedText228() { return Cache[228] ?? DecodeString(228, 2854, 6); }
        public static string CachedText229() { return Cache[229] ?? DecodeString(229, 2860, 25); }
        public static string CachedText230() { return Cache[230] ?? DecodeString(230, 2885, 3); }
        public static string CachedText231() { return Cache[231] ?? DecodeString(231, 2888, 24); }
        public static string CachedText232() { return Cache[232] ?? DecodeString(232, 2912, 25); }
        public static string CachedText233() { return Cache[233] ?? DecodeString(233, 2937, 27); }
        public static string CachedText234() { return Cache[234] ?? DecodeString(234, 2964, 10); }
        public static string CachedText235() { return Cache[235] ?? DecodeString(235, 2974, 10); }
        public static string CachedText236() { return Cache[236] ?? DecodeString(236, 2984, 8); }
        public static string CachedText237() { return Cache[237] ?? DecodeString(237, 2992, 6); }
        public static string CachedText238() { return Cache[238] ?? DecodeString(238, 2998, 4); }
        public static string CachedText239() { return Cache[239] ?? DecodeString(239, 3002, 7); }
        public static string CachedText240() { return Cache[240] ?? DecodeString(240, 3009, 14); }
        public static string CachedText241() { return Cache[241] ?? DecodeString(241, 3023, 24); }
        public static string CachedText242() { return Cache[242] ?? DecodeString(242, 3047, 3); }
        public static string CachedText243() { return Cache[243] ?? DecodeString(243, 3050, 2); }
        public static string CachedText244() { return Cache[244] ?? DecodeString(244, 3052, 2); }
        public static string CachedText245() { return Cache[245] ?? DecodeString(245, 3054, 9); }
        public static string CachedText246() { return Cache[246] ?? DecodeString(246, 3063, 3); }
        public static string CachedText247() { return Cache[247] ?? DecodeString(247, 3066, 1); }
        public static string CachedText248() { return Cache[248] ?? DecodeString(248, 3067, 5); }
        public static string CachedText249() { return Cache[249] ?? DecodeString(249, 3072, 1); }
        public static string CachedText250() { return Cache[250] ?? DecodeString(250, 3073, 6); }
        public static string CachedText251() { return Cache[251] ?? DecodeString(251, 3079, 6); }
        public static string CachedText252() { return Cache[252] ?? DecodeString(252, 3085, 1); }
        public static string CachedText253() { return Cache[253] ?? DecodeString(253, 3086, 4); }
        public static string CachedText254() { return Cache[254] ?? DecodeString(254, 3090, 1); }
        public static string CachedText255() { return Cache[255] ?? DecodeString(255, 3091, 4); }
        /// <summary>
        /// A 39-byte span, 3095–3133. Entry 257 follows at 3134.
        /// </summary>
        public static string CachedText256() { return Cache[256] ?? DecodeString(256, 3095, 39); }
        public static string CachedText257() { return Cache[257] ?? DecodeString(257, 3134, 10); }
        public static string CachedText258() { return Cache[258] ?? DecodeString(258, 3144, 11); }
        public static string CachedText259() { return Cache[259] ?? DecodeString(259, 3155, 6); }
        public static string CachedText260() { return Cache[260] ?? DecodeString(260, 3161, 5); }
        public static string CachedText261() { return Cache[261] ?? DecodeString(261, 3166, 17); }
        public static string CachedText262() { return Cache[262] ?? DecodeString(262, 3183, 5); }
        public static string CachedText263() { return Cache[263] ?? DecodeString(263, 3188, 8); }
        public static string CachedText264() { return Cache[264] ?? DecodeString(264, 3196, 19); }
        /// <summary>
        /// Part of a run of eight 20-byte entries, 265 through 272, covering 3215–3374. Each offset
        /// steps by 20, as in 3215 → 3235 here. Entry 273 then starts at 3375.
        /// </summary>
        public static string CachedText265() { return Cache[265] ?? DecodeString(265, 3215, 20); }
        public static string CachedText266() { return Cache[266] ?? DecodeString(266, 3235, 20); }
        public static string CachedText267() { return Cache[267] ?? DecodeString(267, 3255, 20); }
        public static string CachedText268() { return Cache[268] ?? DecodeString(268, 3275, 20); }
        public static string CachedText269() { return Cache[269] ?? DecodeString(269, 3295, 20); }
        public static string CachedText270() { return Cache[270] ?? DecodeString(270, 3315, 20); }
        public static string CachedText271() { return Cache[271] ?? DecodeString(271, 3335, 20); }
        public static string CachedText272() { return Cache[272] ?? DecodeString(272, 3355, 20); }
        public static string CachedText273() { return Cache[273] ?? DecodeString(273, 3375, 7); }
        public static string CachedText274() { return Cache[274] ?? DecodeString(274, 3382, 11); }
        public static string CachedText275() { return Cache[275] ?? DecodeString(275, 3393, 5); }
        public static string CachedText276() { return Cache[276] ?? DecodeString(276, 3398, 25); }
        /// <summary>
        /// A 44-byte span, 3423–3466. The 42-byte entry 278 follows at 3467, ending at 3508.
        /// </summary>
        public static string CachedText277() { return Cache[277] ?? DecodeString(277, 3423, 44); }
        public static string CachedText278() { return Cache[278] ?? DecodeString(278, 3467, 42); }
        public static string CachedText279() { return Cache[279] ?? DecodeString(279, 3509, 8); }
        public static string CachedText280() { return Cache[280] ?? DecodeString(280, 3517, 5); }
        public static string CachedText281() { return Cache[281] ?? DecodeString(281, 3522, 4); }
        public static string CachedText282() { return Cache[282] ?? DecodeString(282, 3526, 2); }
        public static string CachedText283() { return Cache[283] ?? DecodeString(283, 3528, 15); }
        public static string CachedText284() { return Cache[284] ?? DecodeString(284, 3543, 7); }
        /// <summary>
        /// Starts four consecutive 2-byte entries, at offsets 3550, 3552, 3554 and 3556. Entry 289
        /// begins at 3558.
        /// </summary>
        public static string CachedText285() { return Cache[285] ?? DecodeString(285, 3550, 2); }
        public static string CachedText286() { return Cache[286] ?? DecodeString(286, 3552, 2); }
        public static string CachedText287() { return Cache[287] ?? DecodeString(287, 3554, 2); }
        public static string CachedText288() { return Cache[288] ?? DecodeString(288, 3556, 2); }
        public static string CachedText289() { return Cache[289] ?? DecodeString(289, 3558, 12); }
        public static string CachedText290() { return Cache[290] ?? DecodeString(290, 3570, 20); }
        public static string CachedText291() { return Cache[291] ?? DecodeString(291, 3590, 18); }
        public static string CachedText292() { return Cache[292] ?? DecodeString(292, 3608, 13); }
        public static string CachedText293() { return Cache[293] ?? DecodeString(293, 3621, 8); }
        public static string CachedText294() { return Cache[294] ?? DecodeString(294, 3629, 22); }
        public static string CachedText295() { return Cache[295] ?? DecodeString(295, 3651, 28); }
        public static string CachedText296() { return Cache[296] ?? DecodeString(296, 3679, 26); }
        public static string CachedText297() { return Cache[297] ?? DecodeString(297, 3705, 23); }
        public static string CachedText298() { return Cache[298] ?? DecodeString(298, 3728, 21); }
        public static string CachedText299() { return Cache[299] ?? DecodeString(299, 3749, 25); }
        public static string CachedText300() { return Cache[300] ?? DecodeString(300, 3774, 20); }
        public static string CachedText301() { return Cache[301] ?? DecodeString(301, 3794, 9); }
        public static string CachedText302() { return Cache[302] ?? DecodeString(302, 3803, 10); }
        public static string CachedText303() { return Cache[303] ?? DecodeString(303, 3813, 36); }
        public static string CachedText304() { return Cache[304] ?? DecodeString(304, 3849, 30); }
        /// <summary>
        /// A 45-byte span, 3879–3923. A 3-byte entry follows at 3924.
        /// </summary>
        public static string CachedText305() { return Cache[305] ?? DecodeString(305, 3879, 45); }
        public static string CachedText306() { return Cache[306] ?? DecodeString(306, 3924, 3); }
        public static string CachedText307() { return Cache[307] ?? DecodeString(307, 3927, 12); }
        public static string CachedText308() { return Cache[308] ?? DecodeString(308, 3939, 48); }
        /// <summary>
        /// An 81-byte span, 3987–4067, the second largest here after entry 112. Entry 310 starts at
        /// 4068.
        /// </summary>
        public static string CachedText309() { return Cache[309] ?? DecodeString(309, 3987, 81); }
        public static string CachedText310() { return Cache[310] ?? DecodeString(310, 4068, 13); }
        public static string CachedText311() { return Cache[311] ?? DecodeString(311, 4081, 9); }
        public static string CachedText312() { return Cache[312] ?? DecodeString(312, 4090, 11); }
        public static string CachedText313() { return Cache[313] ?? DecodeString(313, 4101, 13); }
        public static string CachedText314() { return Cache[314] ?? DecodeString(314, 4114, 11); }
        public static string CachedText315() { return Cache[315] ?? DecodeString(315, 4125, 11); }
        public static string CachedText316() { return Cache[316] ?? DecodeString(316, 4136, 11); }
        public static string CachedText317() { return Cache[317] ?? DecodeString(317, 4147, 13); }
        public static string CachedText318() { return Cache[318] ?? DecodeString(318, 4160, 10); }
        public static string CachedText319() { return Cache[319] ?? DecodeString(319, 4170, 14); }
        public static string CachedText320() { return Cache[320] ?? DecodeString(320, 4184, 18); }
        public static string CachedText321() { return Cache[321] ?? DecodeString(321, 4202, 10); }
        public static string CachedText322() { return Cache[322] ?? DecodeString(322, 4212, 18); }
        public static string CachedText323() { return Cache[323] ?? DecodeString(323, 4230, 10); }
        /// <summary>
        /// Starts eight consecutive 3-byte entries, 324 through 331, covering 4240 through 4263.
        /// Entry 332 starts at 4264.
        /// </summary>
        public static string CachedText324() { return Cache[324] ?? DecodeString(324, 4240, 3); }
        public static string CachedText325() { return Cache[325] ?? DecodeString(325, 4243, 3); }
        public static string CachedText326() { return Cache[326] ?? DecodeString(326, 4246, 3); }
        public static string CachedText327() { return Cache[327] ?? DecodeString(327, 4249, 3); }
        public static string CachedText328() { return Cache[328] ?? DecodeString(328, 4252, 3); }
        public static string CachedText329() { return Cache[329] ?? DecodeString(329, 4255, 3); }
        public static string CachedText330() { return Cache[330] ?? DecodeString(330, 4258, 3); }
        public static string CachedText331() { return Cache[331] ?? DecodeString(331, 4261, 3); }
        /// <summary>
        /// Entries 332 and 333 each take 27 bytes: 4264–4290 and 4291–4317.
        /// </summary>
        public static string CachedText332() { return Cache[332] ?? DecodeString(332, 4264, 27); }
        public static string CachedText333() { return Cache[333] ?? DecodeString(333, 4291, 27); }
        public static string CachedText334() { return Cache[334] ?? DecodeString(334, 4318, 3); }
        public static string CachedText335() { return Cache[335] ?? DecodeString(335, 4321, 3); }
        public static string CachedText336() { return Cache[336] ?? DecodeString(336, 4324, 3); }
        public static string CachedText337() { return Cache[337] ?? DecodeString(337, 4327, 6); }
        public static string CachedText338() { return Cache[338] ?? DecodeString(338, 4333, 4); }
        public static string CachedText339() { return Cache[339] ?? DecodeString(339, 4337, 4); }
        public static string CachedText340() { return Cache[340] ?? DecodeString(340, 4341, 4); }
        public static string CachedText341() { return Cache[341] ?? DecodeString(341, 4345, 6); }
        public static string CachedText342() { return Cache[342] ?? DecodeString(342, 4351, 4); }
        public static string CachedText343() { return Cache[343] ?? DecodeString(343, 4355, 4); }
        public static string CachedText344() { return Cache[344] ?? DecodeString(344, 4359, 3); }
        public static string CachedText345() { return Cache[345] ?? DecodeString(345, 4362, 5); }
        public static string CachedText346() { return Cache[346] ?? DecodeString(346, 4367, 4); }
        public static string CachedText347() { return Cache[347] ?? DecodeString(347, 4371, 4); }
        public static string CachedText348() { return Cache[348] ?? DecodeString(348, 4375, 9); }
        public static string CachedText349() { return Cache[349] ?? DecodeString(349, 4384, 11); }
        public static string CachedText350() { return Cache[350] ?? DecodeString(350, 4395, 3); }
        public static string CachedText351() { return Cache[351] ?? DecodeString(351, 4398, 7); }
        public static string CachedText352() { return Cache[352] ?? DecodeString(352, 4405, 4); }
        public static string CachedText353() { return Cache[353] ?? DecodeString(353, 4409, 3); }
        public static string CachedText354() { return Cache[354] ?? DecodeString(354, 4412, 7); }
        public static string CachedText355() { return Cache[355] ?? DecodeString(355, 4419, 4); }
        public static string CachedText356() { return Cache[356] ?? DecodeString(356, 4423, 4); }
        public static string CachedText357() { return Cache[357] ?? DecodeString(357, 4427, 6); }
        public static string CachedText358() { return Cache[358] ?? DecodeString(358, 4433, 4); }
        public static string CachedText359() { return Cache[359] ?? DecodeString(359, 4437, 7); }
        public static string CachedText360() { return Cache[360] ?? DecodeString(360, 4444, 4); }
        public static string CachedText361() { return Cache[361] ?? DecodeString(361, 4448, 18); }
        /// <summary>
        /// Part of a run of 13-byte entries that starts at 4466 with entry 362. Entry 368 (4544) is
        /// 12 bytes, so the entries after it start one byte earlier than the 13-byte pattern would
        /// suggest: 4556 rather than 4557.
        /// </summary>
        public static string CachedText362() { return Cache[362] ?? DecodeString(362, 4466, 13); }
        public static string CachedText363() { return Cache[363] ?? DecodeString(363, 4479, 13); }
        public static string CachedText364() { return Cache[364] ?? DecodeString(364, 4492, 13); }
        public static string CachedText365() { return Cache[365] ?? DecodeString(365, 4505, 13); }
        public static string CachedText366() { return Cache[366] ?? DecodeString(366, 4518, 13); }
        public static string CachedText367() { return Cache[367] ?? DecodeString(367, 4531, 13); }
        public static string CachedText368() { return Cache[368] ?? DecodeString(368, 4544, 12); }
        public static string CachedText369() { return Cache[369] ?? DecodeString(369, 4556, 13); }
        public static string CachedText370() { return Cache[370] ?? DecodeString(370, 4569, 13); }
        public static string CachedText371() { return Cache[371] ?? DecodeString(371, 4582, 13); }
        public static string CachedText372() { return Cache[372] ?? DecodeString(372, 4595, 13); }
        public static string CachedText373() { return Cache[373] ?? DecodeString(373, 4608, 3); }
        public static string CachedText374() { return Cache[374] ?? DecodeString(374, 4611, 15); }
        public static string CachedText375() { return Cache[375] ?? DecodeString(375, 4626, 4); }
        public static string CachedText376() { return Cache[376] ?? DecodeString(376, 4630, 4); }
        public static string CachedText377() { return Cache[377] ?? DecodeString(377, 4634, 6); }
        public static string CachedText378() { return Cache[378] ?? DecodeString(378, 4640, 4); }
        public static string CachedText379() { return Cache[379] ?? DecodeString(379, 4644, 6); }
        public static string CachedText380() { return Cache[380] ?? DecodeString(380, 4650, 24); }
        public static string CachedText381() { return Cache[381] ?? DecodeString(381, 4674, 28); }
        public static string CachedText382() { return Cache[382] ?? DecodeString(382, 4702, 5); }
        public static string CachedText383() { return Cache[383] ?? DecodeString(383, 4707, 3); }
        public static string CachedText384() { return Cache[384] ?? DecodeString(384, 4710, 8); }
        public static string CachedText385() { return Cache[385] ?? DecodeString(385, 4718, 35); }
        public static string CachedText386() { return Cache[386] ?? DecodeString(386, 4753, 36); }
        /// <summary>
        /// A 67-byte span, 4789–4855, followed by a 6-byte entry at 4856.
        /// </summary>
        public static string CachedText387() { return Cache[387] ?? DecodeString(387, 4789, 67); }
        public static string CachedText388() { return Cache[388] ?? DecodeString(388, 4856, 6); }
        public static string CachedText389() { return Cache[389] ?? DecodeString(389, 4862, 31); }
        public static string CachedText390() { return Cache[390] ?? DecodeString(390, 4893, 8); }
        public static string CachedText391() { return Cache[391] ?? DecodeString(391, 4901, 10); }
        public static string CachedText392() { return Cache[392] ?? DecodeString(392, 4911, 10); }
        public static string CachedText393() { return Cache[393] ?? DecodeString(393, 4921, 10); }
        public static string CachedText394() { return Cache[394] ?? DecodeString(394, 4931, 8); }
        public static string CachedText395() { return Cache[395] ?? DecodeString(395, 4939, 8); }
        public static string CachedText396() { return Cache[396] ?? DecodeString(396, 4947, 7); }
        public static string CachedText397() { return Cache[397] ?? DecodeString(397, 4954, 10); }
        public static string CachedText398() { return Cache[398] ?? DecodeString(398, 4964, 13); }
        public static string CachedText399() { return Cache[399] ?? DecodeString(399, 4977, 19); }
        public static string CachedText400() { return Cache[400] ?? DecodeString(400, 4996, 9); }
        public static string CachedText401() { return Cache[401] ?? DecodeString(401, 5005, 16); }
        public static string CachedText402() { return Cache[402] ?? DecodeString(402, 5021, 12); }
        public static string CachedText403() { return Cache[403] ?? DecodeString(403, 5033, 21); }
        public static string CachedText404() { return Cache[404] ?? DecodeString(404, 5054, 5); }
        public static string CachedText405() { return Cache[405] ?? DecodeString(405, 5059, 40); }
        public static string CachedText406() { return Cache[406] ?? DecodeString(406, 5099, 26); }
        public static string CachedText407() { return Cache[407] ?? DecodeString(407, 5125, 36); }
        public static string CachedText408() { return Cache[408] ?? DecodeString(408, 5161, 31); }
        public static string CachedText409() { return Cache[409] ?? DecodeString(409, 5192, 17); }
        public static string CachedText410() { return Cache[410] ?? DecodeString(410, 5209, 24); }
        public static string CachedText411() { return Cache[411] ?? DecodeString(411, 5233, 8); }
        public static string CachedText412() { return Cache[412] ?? DecodeString(412, 5241, 15); }
        /// <summary>
        /// Starts three 35-byte entries, 413 through 415, at 5256, 5291 and 5326.
        /// </summary>
        public static string CachedText413() { return Cache[413] ?? DecodeString(413, 5256, 35); }
        public static string CachedText414() { return Cache[414] ?? DecodeString(414, 5291, 35); }
        public static string CachedText415() { return Cache[415] ?? DecodeString(415, 5326, 35); }
        /// <summary>
        /// The last entry: 40 bytes from 5361 through 5400. This sets the minimum EncodedData
        /// length at 5401 and the minimum Cache length at 417. A new entry would take slot 417 and
        /// offset 5401, and both arrays would need to grow to match.
        /// </summary>
        public static string CachedText416() { return Cache[416] ?? DecodeString(416, 5361, 40); }

        /// <summary>
        /// Decodes the bytes from offset to offset + length - 1, records the text in Cache[index]
        /// and returns it. Only the accessors call this method, and each calls it only after
        /// finding its slot null.
        /// </summary>
        private static string DecodeString(int index, int offset, int length)
        {
            // GetString checks the range before decoding. It throws ArgumentNullException for a
            // null buffer and ArgumentOutOfRangeException for a negative offset or count, or for a
            // range that runs past the end. Each call builds a new string.
            var text = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            // Storing before returning is what makes the accessors cache. Without this line, every
            // call would decode again and return a new instance. If GetString throws, this line is
            // not reached, so the slot stays null and the next call tries again.
            Cache[index] = text;
            // Returns the local value rather than reading Cache[index] again. The caller therefore
            // gets the string this call decoded, even if another thread writes the slot in
            // between.
            return text;
        }
    }
}
