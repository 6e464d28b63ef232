/*
 * Each accessor returns the string for one numbered id, from 5170 through 5536 with no gaps. It
 * first reads Cache at its own id and calls DecodeString only when that slot is null. DecodeString
 * receives the same id, a start offset and a length. The spans are laid end to end: each offset
 * equals the previous offset plus the previous length, so the entries cover 80365 up to 86449
 * without overlap. Inserting, removing or resizing an entry means shifting every later offset, or
 * neighbouring spans will overlap or leave holes.
 */
namespace App{
  internal partial class StringTable{

    /// <summary>
    /// The id appears twice and must match in both places: once as the Cache index and once as
    /// DecodeString's first argument. Because the fallback uses ??, any non-null Cache entry is
    /// returned without calling DecodeString. This first span starts at 80365, takes 17 units, and
    /// ends at 80382, where 5171 begins.
    /// </summary>
    public static string GetText5170() => Cache[5170] ?? DecodeString(5170, 80365, 17);

    public static string GetText5171() => Cache[5171] ?? DecodeString(5171, 80382, 18);

    /// <summary>
    /// The span starts at 80400 because 5171 began at 80382 and took 18 (80382 + 18 = 80400). It
    /// runs 30 units to 80430, the start used by 5173, which shows the chaining rule every later
    /// entry follows.
    /// </summary>
    public static string GetText5172() => Cache[5172] ?? DecodeString(5172, 80400, 30);

    public static string GetText5173() => Cache[5173] ?? DecodeString(5173, 80430, 20);

    public static string GetText5174() => Cache[5174] ?? DecodeString(5174, 80450, 25);

    public static string GetText5175() => Cache[5175] ?? DecodeString(5175, 80475, 21);

    public static string GetText5176() => Cache[5176] ?? DecodeString(5176, 80496, 21);

    /// <summary>
    /// At 12 units this entry covers 80517 up to 80529. The start 80517 comes from 5176's 80496 +
    /// 21, and 80529 is where 5178 starts.
    /// </summary>
    public static string GetText5177() => Cache[5177] ?? DecodeString(5177, 80517, 12);

    public static string GetText5178() => Cache[5178] ?? DecodeString(5178, 80529, 27);

    public static string GetText5179() => Cache[5179] ?? DecodeString(5179, 80556, 20);

    public static string GetText5180() => Cache[5180] ?? DecodeString(5180, 80576, 26);

    /// <summary>
    /// This span is 6 long, one of the short ones. The offset 80602 equals 80576 + 26, carried over
    /// from 5180, and 80602 + 6 = 80608 becomes 5182's start.
    /// </summary>
    public static string GetText5181() => Cache[5181] ?? DecodeString(5181, 80602, 6);

    public static string GetText5182() => Cache[5182] ?? DecodeString(5182, 80608, 18);

    public static string GetText5183() => Cache[5183] ?? DecodeString(5183, 80626, 16);

    public static string GetText5184() => Cache[5184] ?? DecodeString(5184, 80642, 13);

    public static string GetText5185() => Cache[5185] ?? DecodeString(5185, 80655, 10);

    public static string GetText5186() => Cache[5186] ?? DecodeString(5186, 80665, 13);

    /// <summary>
    /// At length 63 this is one of the longest spans in the table. It runs from 80678 to 80741, so
    /// 5188's offset of 80741 depends on this length staying 63; changing it would require moving
    /// every later offset by the same difference.
    /// </summary>
    public static string GetText5187() => Cache[5187] ?? DecodeString(5187, 80678, 63);

    public static string GetText5188() => Cache[5188] ?? DecodeString(5188, 80741, 13);

    public static string GetText5189() => Cache[5189] ?? DecodeString(5189, 80754, 16);

    public static string GetText5190() => Cache[5190] ?? DecodeString(5190, 80770, 12);

    public static string GetText5191() => Cache[5191] ?? DecodeString(5191, 80782, 12);

    public static string GetText5192() => Cache[5192] ?? DecodeString(5192, 80794, 16);

    public static string GetText5193() => Cache[5193] ?? DecodeString(5193, 80810, 19);

    public static string GetText5194() => Cache[5194] ?? DecodeString(5194, 80829, 16);

    public static string GetText5195() => Cache[5195] ?? DecodeString(5195, 80845, 18);

    /// <summary>
    /// A 4-unit span runs from 80863, which is 80845 + 18 from 5195. It ends at 80867, where 5197
    /// begins.
    /// </summary>
    public static string GetText5196() => Cache[5196] ?? DecodeString(5196, 80863, 4);

    public static string GetText5197() => Cache[5197] ?? DecodeString(5197, 80867, 21);

    public static string GetText5198() => Cache[5198] ?? DecodeString(5198, 80888, 16);

    public static string GetText5199() => Cache[5199] ?? DecodeString(5199, 80904, 16);

    public static string GetText5200() => Cache[5200] ?? DecodeString(5200, 80920, 16);

    public static string GetText5201() => Cache[5201] ?? DecodeString(5201, 80936, 7);

    public static string GetText5202() => Cache[5202] ?? DecodeString(5202, 80943, 17);

    public static string GetText5203() => Cache[5203] ?? DecodeString(5203, 80960, 26);

    public static string GetText5204() => Cache[5204] ?? DecodeString(5204, 80986, 20);

    public static string GetText5205() => Cache[5205] ?? DecodeString(5205, 81006, 14);

    public static string GetText5206() => Cache[5206] ?? DecodeString(5206, 81020, 12);

    public static string GetText5207() => Cache[5207] ?? DecodeString(5207, 81032, 17);

    public static string GetText5208() => Cache[5208] ?? DecodeString(5208, 81049, 17);

    public static string GetText5209() => Cache[5209] ?? DecodeString(5209, 81066, 18);

    public static string GetText5210() => Cache[5210] ?? DecodeString(5210, 81084, 16);

    public static string GetText5211() => Cache[5211] ?? DecodeString(5211, 81100, 13);

    public static string GetText5212() => Cache[5212] ?? DecodeString(5212, 81113, 19);

    public static string GetText5213() => Cache[5213] ?? DecodeString(5213, 81132, 22);

    public static string GetText5214() => Cache[5214] ?? DecodeString(5214, 81154, 11);

    public static string GetText5215() => Cache[5215] ?? DecodeString(5215, 81165, 7);

    /// <summary>
    /// At only 3 units, this span runs from 81172 to 81175. Its start follows from 5215 at 81165 +
    /// 7, and 81175 is 5217's offset.
    /// </summary>
    public static string GetText5216() => Cache[5216] ?? DecodeString(5216, 81172, 3);

    public static string GetText5217() => Cache[5217] ?? DecodeString(5217, 81175, 13);

    public static string GetText5218() => Cache[5218] ?? DecodeString(5218, 81188, 12);

    public static string GetText5219() => Cache[5219] ?? DecodeString(5219, 81200, 14);

    public static string GetText5220() => Cache[5220] ?? DecodeString(5220, 81214, 18);

    public static string GetText5221() => Cache[5221] ?? DecodeString(5221, 81232, 19);

    public static string GetText5222() => Cache[5222] ?? DecodeString(5222, 81251, 19);

    public static string GetText5223() => Cache[5223] ?? DecodeString(5223, 81270, 21);

    public static string GetText5224() => Cache[5224] ?? DecodeString(5224, 81291, 12);

    public static string GetText5225() => Cache[5225] ?? DecodeString(5225, 81303, 13);

    public static string GetText5226() => Cache[5226] ?? DecodeString(5226, 81316, 20);

    public static string GetText5227() => Cache[5227] ?? DecodeString(5227, 81336, 7);

    public static string GetText5228() => Cache[5228] ?? DecodeString(5228, 81343, 12);

    public static string GetText5229() => Cache[5229] ?? DecodeString(5229, 81355, 23);

    /// <summary>
    /// Chaining continues here: 5229 started at 81355 with length 23, giving 81378. This entry adds
    /// 19, so 5231 starts at 81397.
    /// </summary>
    public static string GetText5230() => Cache[5230] ?? DecodeString(5230, 81378, 19);

    public static string GetText5231() => Cache[5231] ?? DecodeString(5231, 81397, 24);

    public static string GetText5232() => Cache[5232] ?? DecodeString(5232, 81421, 16);

    public static string GetText5233() => Cache[5233] ?? DecodeString(5233, 81437, 17);

    public static string GetText5234() => Cache[5234] ?? DecodeString(5234, 81454, 9);

    public static string GetText5235() => Cache[5235] ?? DecodeString(5235, 81463, 9);

    public static string GetText5236() => Cache[5236] ?? DecodeString(5236, 81472, 17);

    public static string GetText5237() => Cache[5237] ?? DecodeString(5237, 81489, 10);

    public static string GetText5238() => Cache[5238] ?? DecodeString(5238, 81499, 21);

    public static string GetText5239() => Cache[5239] ?? DecodeString(5239, 81520, 11);

    public static string GetText5240() => Cache[5240] ?? DecodeString(5240, 81531, 21);

    public static string GetText5241() => Cache[5241] ?? DecodeString(5241, 81552, 14);

    public static string GetText5242() => Cache[5242] ?? DecodeString(5242, 81566, 29);

    public static string GetText5243() => Cache[5243] ?? DecodeString(5243, 81595, 9);

    /// <summary>
    /// This 3-unit span covers 81604 up to 81607. The start is 81595 + 9, carried over from 5243.
    /// </summary>
    public static string GetText5244() => Cache[5244] ?? DecodeString(5244, 81604, 3);

    public static string GetText5245() => Cache[5245] ?? DecodeString(5245, 81607, 15);

    public static string GetText5246() => Cache[5246] ?? DecodeString(5246, 81622, 26);

    public static string GetText5247() => Cache[5247] ?? DecodeString(5247, 81648, 18);

    public static string GetText5248() => Cache[5248] ?? DecodeString(5248, 81666, 18);

    public static string GetText5249() => Cache[5249] ?? DecodeString(5249, 81684, 20);

    public static string GetText5250() => Cache[5250] ?? DecodeString(5250, 81704, 15);

    public static string GetText5251() => Cache[5251] ?? DecodeString(5251, 81719, 21);

    public static string GetText5252() => Cache[5252] ?? DecodeString(5252, 81740, 15);

    public static string GetText5253() => Cache[5253] ?? DecodeString(5253, 81755, 17);

    public static string GetText5254() => Cache[5254] ?? DecodeString(5254, 81772, 6);

    public static string GetText5255() => Cache[5255] ?? DecodeString(5255, 81778, 17);

    public static string GetText5256() => Cache[5256] ?? DecodeString(5256, 81795, 18);

    /// <summary>
    /// Another 3-unit span, at 81813, right after 5256's 18 units that began at 81795. 5258 then
    /// starts at 81813 + 3 = 81816.
    /// </summary>
    public static string GetText5257() => Cache[5257] ?? DecodeString(5257, 81813, 3);

    public static string GetText5258() => Cache[5258] ?? DecodeString(5258, 81816, 19);

    public static string GetText5259() => Cache[5259] ?? DecodeString(5259, 81835, 8);

    public static string GetText5260() => Cache[5260] ?? DecodeString(5260, 81843, 19);

    public static string GetText5261() => Cache[5261] ?? DecodeString(5261, 81862, 19);

    public static string GetText5262() => Cache[5262] ?? DecodeString(5262, 81881, 17);

    public static string GetText5263() => Cache[5263] ?? DecodeString(5263, 81898, 16);

    public static string GetText5264() => Cache[5264] ?? DecodeString(5264, 81914, 17);

    public static string GetText5265() => Cache[5265] ?? DecodeString(5265, 81931, 25);

    public static string GetText5266() => Cache[5266] ?? DecodeString(5266, 81956, 25);

    public static string GetText5267() => Cache[5267] ?? DecodeString(5267, 81981, 24);

    public static string GetText5268() => Cache[5268] ?? DecodeString(5268, 82005, 9);

    public static string GetText5269() => Cache[5269] ?? DecodeString(5269, 82014, 23);

    public static string GetText5270() => Cache[5270] ?? DecodeString(5270, 82037, 8);

    /// <summary>
    /// This span starts at 82045, which is 82037 + 8 from 5270. Its 22 units end at 82067, the
    /// offset passed by 5272.
    /// </summary>
    public static string GetText5271() => Cache[5271] ?? DecodeString(5271, 82045, 22);

    public static string GetText5272() => Cache[5272] ?? DecodeString(5272, 82067, 18);

    public static string GetText5273() => Cache[5273] ?? DecodeString(5273, 82085, 24);

    public static string GetText5274() => Cache[5274] ?? DecodeString(5274, 82109, 9);

    public static string GetText5275() => Cache[5275] ?? DecodeString(5275, 82118, 18);

    public static string GetText5276() => Cache[5276] ?? DecodeString(5276, 82136, 17);

    public static string GetText5277() => Cache[5277] ?? DecodeString(5277, 82153, 18);

    public static string GetText5278() => Cache[5278] ?? DecodeString(5278, 82171, 17);

    public static string GetText5279() => Cache[5279] ?? DecodeString(5279, 82188, 17);

    public static string GetText5280() => Cache[5280] ?? DecodeString(5280, 82205, 18);

    public static string GetText5281() => Cache[5281] ?? DecodeString(5281, 82223, 11);

    public static string GetText5282() => Cache[5282] ?? DecodeString(5282, 82234, 24);

    public static string GetText5283() => Cache[5283] ?? DecodeString(5283, 82258, 9);

    public static string GetText5284() => Cache[5284] ?? DecodeString(5284, 82267, 19);

    public static string GetText5285() => Cache[5285] ?? DecodeString(5285, 82286, 25);

    public static string GetText5286() => Cache[5286] ?? DecodeString(5286, 82311, 19);

    public static string GetText5287() => Cache[5287] ?? DecodeString(5287, 82330, 25);

    public static string GetText5288() => Cache[5288] ?? DecodeString(5288, 82355, 25);

    public static string GetText5289() => Cache[5289] ?? DecodeString(5289, 82380, 10);

    public static string GetText5290() => Cache[5290] ?? DecodeString(5290, 82390, 19);

    public static string GetText5291() => Cache[5291] ?? DecodeString(5291, 82409, 9);

    public static string GetText5292() => Cache[5292] ?? DecodeString(5292, 82418, 18);

    public static string GetText5293() => Cache[5293] ?? DecodeString(5293, 82436, 18);

    public static string GetText5294() => Cache[5294] ?? DecodeString(5294, 82454, 9);

    public static string GetText5295() => Cache[5295] ?? DecodeString(5295, 82463, 24);

    public static string GetText5296() => Cache[5296] ?? DecodeString(5296, 82487, 15);

    public static string GetText5297() => Cache[5297] ?? DecodeString(5297, 82502, 21);

    /// <summary>
    /// At length 34 this is a longer span in this range. It covers 82523 to 82557, so 5299's offset
    /// of 82557 relies on this length.
    /// </summary>
    public static string GetText5298() => Cache[5298] ?? DecodeString(5298, 82523, 34);

    public static string GetText5299() => Cache[5299] ?? DecodeString(5299, 82557, 22);

    public static string GetText5300() => Cache[5300] ?? DecodeString(5300, 82579, 13);

    public static string GetText5301() => Cache[5301] ?? DecodeString(5301, 82592, 19);

    public static string GetText5302() => Cache[5302] ?? DecodeString(5302, 82611, 25);

    public static string GetText5303() => Cache[5303] ?? DecodeString(5303, 82636, 10);

    public static string GetText5304() => Cache[5304] ?? DecodeString(5304, 82646, 18);

    public static string GetText5305() => Cache[5305] ?? DecodeString(5305, 82664, 26);

    public static string GetText5306() => Cache[5306] ?? DecodeString(5306, 82690, 22);

    public static string GetText5307() => Cache[5307] ?? DecodeString(5307, 82712, 18);

    public static string GetText5308() => Cache[5308] ?? DecodeString(5308, 82730, 13);

    public static string GetText5309() => Cache[5309] ?? DecodeString(5309, 82743, 19);

    public static string GetText5310() => Cache[5310] ?? DecodeString(5310, 82762, 19);

    public static string GetText5311() => Cache[5311] ?? DecodeString(5311, 82781, 26);

    /// <summary>
    /// This span starts at 82807 (82781 + 26 from 5311) and takes 28 units. 5313 therefore begins
    /// at 82835.
    /// </summary>
    public static string GetText5312() => Cache[5312] ?? DecodeString(5312, 82807, 28);

    public static string GetText5313() => Cache[5313] ?? DecodeString(5313, 82835, 21);

    public static string GetText5314() => Cache[5314] ?? DecodeString(5314, 82856, 23);

    public static string GetText5315() => Cache[5315] ?? DecodeString(5315, 82879, 24);

    public static string GetText5316() => Cache[5316] ?? DecodeString(5316, 82903, 26);

    public static string GetText5317() => Cache[5317] ?? DecodeString(5317, 82929, 23);

    public static string GetText5318() => Cache[5318] ?? DecodeString(5318, 82952, 25);

    public static string GetText5319() => Cache[5319] ?? DecodeString(5319, 82977, 22);

    public static string GetText5320() => Cache[5320] ?? DecodeString(5320, 82999, 23);

    public static string GetText5321() => Cache[5321] ?? DecodeString(5321, 83022, 21);

    public static string GetText5322() => Cache[5322] ?? DecodeString(5322, 83043, 24);

    /// <summary>
    /// Together, 5323 and 5324 each take 6 units (83067 to 83073, then 83073 to 83079). Equal
    /// lengths do not let two ids share a span, because each start advances past the previous one.
    /// </summary>
    public static string GetText5323() => Cache[5323] ?? DecodeString(5323, 83067, 6);

    public static string GetText5324() => Cache[5324] ?? DecodeString(5324, 83073, 6);

    /// <summary>
    /// This 4-unit span runs from 83079 to 83083. The next entry, 5326, then takes 25 units up to
    /// 83108.
    /// </summary>
    public static string GetText5325() => Cache[5325] ?? DecodeString(5325, 83079, 4);

    public static string GetText5326() => Cache[5326] ?? DecodeString(5326, 83083, 25);

    public static string GetText5327() => Cache[5327] ?? DecodeString(5327, 83108, 4);

    public static string GetText5328() => Cache[5328] ?? DecodeString(5328, 83112, 5);

    public static string GetText5329() => Cache[5329] ?? DecodeString(5329, 83117, 15);

    public static string GetText5330() => Cache[5330] ?? DecodeString(5330, 83132, 11);

    public static string GetText5331() => Cache[5331] ?? DecodeString(5331, 83143, 11);

    public static string GetText5332() => Cache[5332] ?? DecodeString(5332, 83154, 15);

    public static string GetText5333() => Cache[5333] ?? DecodeString(5333, 83169, 15);

    public static string GetText5334() => Cache[5334] ?? DecodeString(5334, 83184, 19);

    public static string GetText5335() => Cache[5335] ?? DecodeString(5335, 83203, 15);

    public static string GetText5336() => Cache[5336] ?? DecodeString(5336, 83218, 16);

    public static string GetText5337() => Cache[5337] ?? DecodeString(5337, 83234, 15);

    public static string GetText5338() => Cache[5338] ?? DecodeString(5338, 83249, 17);

    public static string GetText5339() => Cache[5339] ?? DecodeString(5339, 83266, 12);

    public static string GetText5340() => Cache[5340] ?? DecodeString(5340, 83278, 14);

    public static string GetText5341() => Cache[5341] ?? DecodeString(5341, 83292, 18);

    public static string GetText5342() => Cache[5342] ?? DecodeString(5342, 83310, 6);

    /// <summary>
    /// This span starts at 83316, which is 83310 + 6 from 5342. Its length of 32 is what places
    /// 5344 at 83348.
    /// </summary>
    public static string GetText5343() => Cache[5343] ?? DecodeString(5343, 83316, 32);

    /// <summary>
    /// A 3-unit span at 83348. The following entry, 5345, starts at 83348 + 3 = 83351.
    /// </summary>
    public static string GetText5344() => Cache[5344] ?? DecodeString(5344, 83348, 3);

    public static string GetText5345() => Cache[5345] ?? DecodeString(5345, 83351, 7);

    public static string GetText5346() => Cache[5346] ?? DecodeString(5346, 83358, 8);

    public static string GetText5347() => Cache[5347] ?? DecodeString(5347, 83366, 8);

    public static string GetText5348() => Cache[5348] ?? DecodeString(5348, 83374, 29);

    public static string GetText5349() => Cache[5349] ?? DecodeString(5349, 83403, 13);

    public static string GetText5350() => Cache[5350] ?? DecodeString(5350, 83416, 6);

    public static string GetText5351() => Cache[5351] ?? DecodeString(5351, 83422, 6);

    public static string GetText5352() => Cache[5352] ?? DecodeString(5352, 83428, 29);

    /// <summary>
    /// At length 64 this span covers 83457 up to 83521. Its start comes from 5352's 83428 + 29.
    /// </summary>
    public static string GetText5353() => Cache[5353] ?? DecodeString(5353, 83457, 64);

    public static string GetText5354() => Cache[5354] ?? DecodeString(5354, 83521, 10);

    /// <summary>
    /// This span takes 49 units, from 83531 to 83580. It follows 5354's 10 units that began at
    /// 83521.
    /// </summary>
    public static string GetText5355() => Cache[5355] ?? DecodeString(5355, 83531, 49);

    public static string GetText5356() => Cache[5356] ?? DecodeString(5356, 83580, 10);

    public static string GetText5357() => Cache[5357] ?? DecodeString(5357, 83590, 6);

    public static string GetText5358() => Cache[5358] ?? DecodeString(5358, 83596, 29);

    public static string GetText5359() => Cache[5359] ?? DecodeString(5359, 83625, 12);

    public static string GetText5360() => Cache[5360] ?? DecodeString(5360, 83637, 26);

    public static string GetText5361() => Cache[5361] ?? DecodeString(5361, 83663, 18);

    public static string GetText5362() => Cache[5362] ?? DecodeString(5362, 83681, 15);

    public static string GetText5363() => Cache[5363] ?? DecodeString(5363, 83696, 23);

    public static string GetText5364() => Cache[5364] ?? DecodeString(5364, 83719, 8);

    public static string GetText5365() => Cache[5365] ?? DecodeString(5365, 83727, 9);

    public static string GetText5366() => Cache[5366] ?? DecodeString(5366, 83736, 16);

    public static string GetText5367() => Cache[5367] ?? DecodeString(5367, 83752, 8);

    /// <summary>
    /// With 73 units this is the longest span in the table. It covers 83760 to 83833, so any change
    /// to its length moves every offset from 5369 onward.
    /// </summary>
    public static string GetText5368() => Cache[5368] ?? DecodeString(5368, 83760, 73);

    public static string GetText5369() => Cache[5369] ?? DecodeString(5369, 83833, 5);

    public static string GetText5370() => Cache[5370] ?? DecodeString(5370, 83838, 12);

    /// <summary>
    /// With 2 units this ties for the shortest span. It runs from 83850 to 83852, where 5372
    /// starts.
    /// </summary>
    public static string GetText5371() => Cache[5371] ?? DecodeString(5371, 83850, 2);

    public static string GetText5372() => Cache[5372] ?? DecodeString(5372, 83852, 12);

    public static string GetText5373() => Cache[5373] ?? DecodeString(5373, 83864, 12);

    public static string GetText5374() => Cache[5374] ?? DecodeString(5374, 83876, 10);

    public static string GetText5375() => Cache[5375] ?? DecodeString(5375, 83886, 11);

    public static string GetText5376() => Cache[5376] ?? DecodeString(5376, 83897, 8);

    public static string GetText5377() => Cache[5377] ?? DecodeString(5377, 83905, 8);

    public static string GetText5378() => Cache[5378] ?? DecodeString(5378, 83913, 9);

    public static string GetText5379() => Cache[5379] ?? DecodeString(5379, 83922, 8);

    public static string GetText5380() => Cache[5380] ?? DecodeString(5380, 83930, 15);

    public static string GetText5381() => Cache[5381] ?? DecodeString(5381, 83945, 13);

    public static string GetText5382() => Cache[5382] ?? DecodeString(5382, 83958, 17);

    public static string GetText5383() => Cache[5383] ?? DecodeString(5383, 83975, 18);

    public static string GetText5384() => Cache[5384] ?? DecodeString(5384, 83993, 20);

    public static string GetText5385() => Cache[5385] ?? DecodeString(5385, 84013, 6);

    public static string GetText5386() => Cache[5386] ?? DecodeString(5386, 84019, 17);

    public static string GetText5387() => Cache[5387] ?? DecodeString(5387, 84036, 10);

    public static string GetText5388() => Cache[5388] ?? DecodeString(5388, 84046, 12);

    public static string GetText5389() => Cache[5389] ?? DecodeString(5389, 84058, 8);

    public static string GetText5390() => Cache[5390] ?? DecodeString(5390, 84066, 10);

    public static string GetText5391() => Cache[5391] ?? DecodeString(5391, 84076, 8);

    public static string GetText5392() => Cache[5392] ?? DecodeString(5392, 84084, 13);

    public static string GetText5393() => Cache[5393] ?? DecodeString(5393, 84097, 8);

    public static string GetText5394() => Cache[5394] ?? DecodeString(5394, 84105, 8);

    /// <summary>
    /// Entries 5393, 5394 and 5395 each take 8 units, stepping through 84097, 84105 and 84113. This
    /// entry ends at 84121, which is 5396's start.
    /// </summary>
    public static string GetText5395() => Cache[5395] ?? DecodeString(5395, 84113, 8);

    public static string GetText5396() => Cache[5396] ?? DecodeString(5396, 84121, 19);

    public static string GetText5397() => Cache[5397] ?? DecodeString(5397, 84140, 19);

    public static string GetText5398() => Cache[5398] ?? DecodeString(5398, 84159, 21);

    public static string GetText5399() => Cache[5399] ?? DecodeString(5399, 84180, 15);

    public static string GetText5400() => Cache[5400] ?? DecodeString(5400, 84195, 12);

    public static string GetText5401() => Cache[5401] ?? DecodeString(5401, 84207, 13);

    public static string GetText5402() => Cache[5402] ?? DecodeString(5402, 84220, 10);

    public static string GetText5403() => Cache[5403] ?? DecodeString(5403, 84230, 15);

    public static string GetText5404() => Cache[5404] ?? DecodeString(5404, 84245, 13);

    public static string GetText5405() => Cache[5405] ?? DecodeString(5405, 84258, 15);

    public static string GetText5406() => Cache[5406] ?? DecodeString(5406, 84273, 12);

    public static string GetText5407() => Cache[5407] ?? DecodeString(5407, 84285, 8);

    public static string GetText5408() => Cache[5408] ?? DecodeString(5408, 84293, 15);

    public static string GetText5409() => Cache[5409] ?? DecodeString(5409, 84308, 12);

    public static string GetText5410() => Cache[5410] ?? DecodeString(5410, 84320, 5);

    public static string GetText5411() => Cache[5411] ?? DecodeString(5411, 84325, 6);

    public static string GetText5412() => Cache[5412] ?? DecodeString(5412, 84331, 6);

    /// <summary>
    /// Entries 5413 to 5418 all have length 18, so their offsets rise in steps of 18: 84337, 84355,
    /// 84373 and on to 84427. Together they end at 84445.
    /// </summary>
    public static string GetText5413() => Cache[5413] ?? DecodeString(5413, 84337, 18);

    public static string GetText5414() => Cache[5414] ?? DecodeString(5414, 84355, 18);

    public static string GetText5415() => Cache[5415] ?? DecodeString(5415, 84373, 18);

    public static string GetText5416() => Cache[5416] ?? DecodeString(5416, 84391, 18);

    public static string GetText5417() => Cache[5417] ?? DecodeString(5417, 84409, 18);

    public static string GetText5418() => Cache[5418] ?? DecodeString(5418, 84427, 18);

    /// <summary>
    /// Entries 5419 to 5424 all have length 21, starting at 84445 and stepping by 21 up to 84550.
    /// The run ends at 84571, where 5425 begins.
    /// </summary>
    public static string GetText5419() => Cache[5419] ?? DecodeString(5419, 84445, 21);

    public static string GetText5420() => Cache[5420] ?? DecodeString(5420, 84466, 21);

    public static string GetText5421() => Cache[5421] ?? DecodeString(5421, 84487, 21);

    public static string GetText5422() => Cache[5422] ?? DecodeString(5422, 84508, 21);

    public static string GetText5423() => Cache[5423] ?? DecodeString(5423, 84529, 21);

    public static string GetText5424() => Cache[5424] ?? DecodeString(5424, 84550, 21);

    public static string GetText5425() => Cache[5425] ?? DecodeString(5425, 84571, 5);

    /// <summary>
    /// Entries 5426 to 5428 each take 4 units, at 84576, 84580 and 84584. 5429 then starts at
    /// 84588.
    /// </summary>
    public static string GetText5426() => Cache[5426] ?? DecodeString(5426, 84576, 4);

    public static string GetText5427() => Cache[5427] ?? DecodeString(5427, 84580, 4);

    public static string GetText5428() => Cache[5428] ?? DecodeString(5428, 84584, 4);

    public static string GetText5429() => Cache[5429] ?? DecodeString(5429, 84588, 5);

    public static string GetText5430() => Cache[5430] ?? DecodeString(5430, 84593, 5);

    /// <summary>
    /// This 2-unit span covers 84598 to 84600. Its start is 84593 + 5, carried over from 5430.
    /// </summary>
    public static string GetText5431() => Cache[5431] ?? DecodeString(5431, 84598, 2);

    public static string GetText5432() => Cache[5432] ?? DecodeString(5432, 84600, 3);

    public static string GetText5433() => Cache[5433] ?? DecodeString(5433, 84603, 3);

    public static string GetText5434() => Cache[5434] ?? DecodeString(5434, 84606, 2);

    public static string GetText5435() => Cache[5435] ?? DecodeString(5435, 84608, 20);

    /// <summary>
    /// This span starts at 84628, which is 84608 + 20 from 5435. Its 33 units end at 84661, the
    /// offset used by 5437.
    /// </summary>
    public static string GetText5436() => Cache[5436] ?? DecodeString(5436, 84628, 33);

    public static string GetText5437() => Cache[5437] ?? DecodeString(5437, 84661, 6);

    public static string GetText5438() => Cache[5438] ?? DecodeString(5438, 84667, 11);

    public static string GetText5439() => Cache[5439] ?? DecodeString(5439, 84678, 8);

    public static string GetText5440() => Cache[5440] ?? DecodeString(5440, 84686, 9);

    public static string GetText5441() => Cache[5441] ?? DecodeString(5441, 84695, 12);

    public static string GetText5442() => Cache[5442] ?? DecodeString(5442, 84707, 14);

    public static string GetText5443() => Cache[5443] ?? DecodeString(5443, 84721, 11);

    public static string GetText5444() => Cache[5444] ?? DecodeString(5444, 84732, 12);

    public static string GetText5445() => Cache[5445] ?? DecodeString(5445, 84744, 4);

    public static string GetText5446() => Cache[5446] ?? DecodeString(5446, 84748, 8);

    /// <summary>
    /// Entries 5447, 5448 and 5449 each take 2 units, at 84756, 84758 and 84760. 5450 therefore
    /// begins at 84762.
    /// </summary>
    public static string GetText5447() => Cache[5447] ?? DecodeString(5447, 84756, 2);

    public static string GetText5448() => Cache[5448] ?? DecodeString(5448, 84758, 2);

    public static string GetText5449() => Cache[5449] ?? DecodeString(5449, 84760, 2);

    public static string GetText5450() => Cache[5450] ?? DecodeString(5450, 84762, 26);

    public static string GetText5451() => Cache[5451] ?? DecodeString(5451, 84788, 29);

    public static string GetText5452() => Cache[5452] ?? DecodeString(5452, 84817, 12);

    public static string GetText5453() => Cache[5453] ?? DecodeString(5453, 84829, 22);

    public static string GetText5454() => Cache[5454] ?? DecodeString(5454, 84851, 24);

    public static string GetText5455() => Cache[5455] ?? DecodeString(5455, 84875, 16);

    public static string GetText5456() => Cache[5456] ?? DecodeString(5456, 84891, 18);

    public static string GetText5457() => Cache[5457] ?? DecodeString(5457, 84909, 5);

    /// <summary>
    /// A 2-unit span at 84914, which is 84909 + 5 from 5457. 5459 then starts at 84916.
    /// </summary>
    public static string GetText5458() => Cache[5458] ?? DecodeString(5458, 84914, 2);

    public static string GetText5459() => Cache[5459] ?? DecodeString(5459, 84916, 26);

    public static string GetText5460() => Cache[5460] ?? DecodeString(5460, 84942, 23);

    public static string GetText5461() => Cache[5461] ?? DecodeString(5461, 84965, 4);

    /// <summary>
    /// This span takes 35 units, from 84969 to 85004. Entry 5463 then adds 37 more, up to 85041.
    /// </summary>
    public static string GetText5462() => Cache[5462] ?? DecodeString(5462, 84969, 35);

    public static string GetText5463() => Cache[5463] ?? DecodeString(5463, 85004, 37);

    public static string GetText5464() => Cache[5464] ?? DecodeString(5464, 85041, 8);

    public static string GetText5465() => Cache[5465] ?? DecodeString(5465, 85049, 12);

    public static string GetText5466() => Cache[5466] ?? DecodeString(5466, 85061, 3);

    public static string GetText5467() => Cache[5467] ?? DecodeString(5467, 85064, 28);

    public static string GetText5468() => Cache[5468] ?? DecodeString(5468, 85092, 30);

    /// <summary>
    /// Entries 5469 and 5470 each take 2 units, from 85122 to 85126. The start 85122 comes from
    /// 5468's 85092 + 30.
    /// </summary>
    public static string GetText5469() => Cache[5469] ?? DecodeString(5469, 85122, 2);

    public static string GetText5470() => Cache[5470] ?? DecodeString(5470, 85124, 2);

    public static string GetText5471() => Cache[5471] ?? DecodeString(5471, 85126, 21);

    public static string GetText5472() => Cache[5472] ?? DecodeString(5472, 85147, 22);

    /// <summary>
    /// This span takes 50 units from 85169, and 5474 adds 52 units from 85219. The two entries
    /// together end at 85271.
    /// </summary>
    public static string GetText5473() => Cache[5473] ?? DecodeString(5473, 85169, 50);

    public static string GetText5474() => Cache[5474] ?? DecodeString(5474, 85219, 52);

    public static string GetText5475() => Cache[5475] ?? DecodeString(5475, 85271, 2);

    public static string GetText5476() => Cache[5476] ?? DecodeString(5476, 85273, 19);

    public static string GetText5477() => Cache[5477] ?? DecodeString(5477, 85292, 20);

    public static string GetText5478() => Cache[5478] ?? DecodeString(5478, 85312, 16);

    /// <summary>
    /// This span starts at 85328, which is 85312 + 16 from 5478. At length 42 it ends at 85370.
    /// </summary>
    public static string GetText5479() => Cache[5479] ?? DecodeString(5479, 85328, 42);

    public static string GetText5480() => Cache[5480] ?? DecodeString(5480, 85370, 7);

    public static string GetText5481() => Cache[5481] ?? DecodeString(5481, 85377, 7);

    /// <summary>
    /// This span covers 85384 to 85428, a length of 44. The start follows from 5481's 85377 + 7.
    /// </summary>
    public static string GetText5482() => Cache[5482] ?? DecodeString(5482, 85384, 44);

    public static string GetText5483() => Cache[5483] ?? DecodeString(5483, 85428, 13);

    public static string GetText5484() => Cache[5484] ?? DecodeString(5484, 85441, 8);

    public static string GetText5485() => Cache[5485] ?? DecodeString(5485, 85449, 9);

    public static string GetText5486() => Cache[5486] ?? DecodeString(5486, 85458, 21);

    public static string GetText5487() => Cache[5487] ?? DecodeString(5487, 85479, 10);

    public static string GetText5488() => Cache[5488] ?? DecodeString(5488, 85489, 10);

    public static string GetText5489() => Cache[5489] ?? DecodeString(5489, 85499, 12);

    public static string GetText5490() => Cache[5490] ?? DecodeString(5490, 85511, 30);

    /// <summary>
    /// At 47 units this span runs from 85541 to 85588. The start is 85511 + 30, carried over from
    /// 5490.
    /// </summary>
    public static string GetText5491() => Cache[5491] ?? DecodeString(5491, 85541, 47);

    public static string GetText5492() => Cache[5492] ?? DecodeString(5492, 85588, 21);

    public static string GetText5493() => Cache[5493] ?? DecodeString(5493, 85609, 13);

    public static string GetText5494() => Cache[5494] ?? DecodeString(5494, 85622, 14);

    public static string GetText5495() => Cache[5495] ?? DecodeString(5495, 85636, 31);

    public static string GetText5496() => Cache[5496] ?? DecodeString(5496, 85667, 24);

    /// <summary>
    /// This span takes 53 units from 85691, and 5498 takes 49 from 85744. Together they reach
    /// 85793.
    /// </summary>
    public static string GetText5497() => Cache[5497] ?? DecodeString(5497, 85691, 53);

    public static string GetText5498() => Cache[5498] ?? DecodeString(5498, 85744, 49);

    public static string GetText5499() => Cache[5499] ?? DecodeString(5499, 85793, 26);

    public static string GetText5500() => Cache[5500] ?? DecodeString(5500, 85819, 8);

    /// <summary>
    /// This span takes 64 units, from 85827 to 85891. Its start is 85819 + 8, carried over from
    /// 5500.
    /// </summary>
    public static string GetText5501() => Cache[5501] ?? DecodeString(5501, 85827, 64);

    public static string GetText5502() => Cache[5502] ?? DecodeString(5502, 85891, 25);

    public static string GetText5503() => Cache[5503] ?? DecodeString(5503, 85916, 42);

    public static string GetText5504() => Cache[5504] ?? DecodeString(5504, 85958, 16);

    public static string GetText5505() => Cache[5505] ?? DecodeString(5505, 85974, 25);

    public static string GetText5506() => Cache[5506] ?? DecodeString(5506, 85999, 37);

    public static string GetText5507() => Cache[5507] ?? DecodeString(5507, 86036, 11);

    public static string GetText5508() => Cache[5508] ?? DecodeString(5508, 86047, 5);

    public static string GetText5509() => Cache[5509] ?? DecodeString(5509, 86052, 21);

    /// <summary>
    /// This span runs from 86073 to 86122, a length of 49. The start follows from 5509's 86052 +
    /// 21.
    /// </summary>
    public static string GetText5510() => Cache[5510] ?? DecodeString(5510, 86073, 49);

    public static string GetText5511() => Cache[5511] ?? DecodeString(5511, 86122, 12);

    public static string GetText5512() => Cache[5512] ?? DecodeString(5512, 86134, 18);

    public static string GetText5513() => Cache[5513] ?? DecodeString(5513, 86152, 7);

    public static string GetText5514() => Cache[5514] ?? DecodeString(5514, 86159, 27);

    /// <summary>
    /// With 43 units this span covers 86186 to 86229. The start is 86159 + 27, carried over from
    /// 5514.
    /// </summary>
    public static string GetText5515() => Cache[5515] ?? DecodeString(5515, 86186, 43);

    public static string GetText5516() => Cache[5516] ?? DecodeString(5516, 86229, 17);

    public static string GetText5517() => Cache[5517] ?? DecodeString(5517, 86246, 7);

    public static string GetText5518() => Cache[5518] ?? DecodeString(5518, 86253, 26);

    public static string GetText5519() => Cache[5519] ?? DecodeString(5519, 86279, 9);

    public static string GetText5520() => Cache[5520] ?? DecodeString(5520, 86288, 9);

    /// <summary>
    /// This span takes 36 units, from 86297 to 86333. It follows 5520's 9 units that began at
    /// 86288.
    /// </summary>
    public static string GetText5521() => Cache[5521] ?? DecodeString(5521, 86297, 36);

    public static string GetText5522() => Cache[5522] ?? DecodeString(5522, 86333, 5);

    public static string GetText5523() => Cache[5523] ?? DecodeString(5523, 86338, 9);

    public static string GetText5524() => Cache[5524] ?? DecodeString(5524, 86347, 17);

    public static string GetText5525() => Cache[5525] ?? DecodeString(5525, 86364, 6);

    /// <summary>
    /// Entries 5526 to 5530 each take 4 units, stepping through 86370, 86374, 86378, 86382 and
    /// 86386. The run ends at 86390, where 5531 begins.
    /// </summary>
    public static string GetText5526() => Cache[5526] ?? DecodeString(5526, 86370, 4);

    public static string GetText5527() => Cache[5527] ?? DecodeString(5527, 86374, 4);

    public static string GetText5528() => Cache[5528] ?? DecodeString(5528, 86378, 4);

    public static string GetText5529() => Cache[5529] ?? DecodeString(5529, 86382, 4);

    public static string GetText5530() => Cache[5530] ?? DecodeString(5530, 86386, 4);

    public static string GetText5531() => Cache[5531] ?? DecodeString(5531, 86390, 5);

    public static string GetText5532() => Cache[5532] ?? DecodeString(5532, 86395, 10);

    public static string GetText5533() => Cache[5533] ?? DecodeString(5533, 86405, 5);

    public static string GetText5534() => Cache[5534] ?? DecodeString(5534, 86410, 14);

    public static string GetText5535() => Cache[5535] ?? DecodeString(5535, 86424, 13);

    /// <summary>
    /// As the last entry, this span covers 86437 up to 86449. The whole range therefore spans 86449
    /// - 80365 = 6084 units across 367 ids.
    /// </summary>
    public static string GetText5536() => Cache[5536] ?? DecodeString(5536, 86437, 12);
}
}
