/*
 * Maps hero quality grades to UI resources: sprite names for head and name frames, tier names,
 * colors and hex color strings, and the step within each tier. Qualities are the ten Level
 * constants 0 to 9, grouped into white, green, blue and purple tiers of one to four steps. A
 * separate 0 to 3 scale keys the bag, soul-stone and fragment frame tables, which
 * GetQualitySpriteName chooses between by item type.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroQualityGeneral
{
    /// <summary>
    /// The highest grade is PurPle_3, value 9.
    /// </summary>
    public static int MaxQuality
    {
        get
        {
            return Level.PurPle_3;
        }
    }

    /// <summary>
    /// True for 9 or any larger value, so an out-of-range 12 also counts as full.
    /// </summary>
    public static bool IsFullQuality(int quality)
    {
        return quality >= MaxQuality;
    }

    public static Dictionary<sbyte, string> QUALITY_HEAD_ICON_FRAME_MAP = new  Dictionary<sbyte, string>()
    { 
        {Level.White, "hero_head_frame_white"},
        {Level.Green, "hero_head_frame_green_0"},
        {Level.Green_1, "hero_head_frame_green_1"},
        {Level.Blue, "hero_head_frame_blue_0"},
        {Level.Blue_1, "hero_head_frame_blue_1"},
        {Level.Blue_2, "hero_head_frame_blue_2"},
        {Level.Purple, "hero_head_frame_purple_0"},
        {Level.PurPle_1, "hero_head_frame_purple_1"},
        {Level.PurPle_2, "hero_head_frame_purple_2"},
        {Level.PurPle_3, "hero_head_frame_purple_3"},
    };

    public static Dictionary<sbyte, string> QUALITY_HERO_NAME_FRAME_MAP = new  Dictionary<sbyte, string>()
    { 
        {Level.White, "hero_name_bg"},
        {Level.Green, "hero_name_bg_green_0"},
        {Level.Green_1, "hero_name_bg_green_1"},
        {Level.Blue, "hero_name_bg_blue_0"},
        {Level.Blue_1, "hero_name_bg_blue_1"},
        {Level.Blue_2, "hero_name_bg_blue_2"},
        {Level.Purple, "hero_name_bg_purple_0"},
        {Level.PurPle_1, "hero_name_bg_purple_1"},
        {Level.PurPle_2, "hero_name_bg_purple_2"},
        {Level.PurPle_3, "hero_name_bg_purple_3"},
    };

    /// <summary>
    /// Every grade in a tier shares one label, e.g. Blue, Blue_1 and Blue_2 all use text 8807.
    /// </summary>
    public static Dictionary<sbyte, string> QUALITY_NAME_MAP = new  Dictionary<sbyte, string>()
    {
        {Level.White, ManualLangCommon.GetString(8805)},
        {Level.Green, ManualLangCommon.GetString(8806)},
        {Level.Green_1, ManualLangCommon.GetString(8806)},
        {Level.Blue, ManualLangCommon.GetString(8807)},
        {Level.Blue_1, ManualLangCommon.GetString(8807)},
        {Level.Blue_2, ManualLangCommon.GetString(8807)},
        {Level.Purple, ManualLangCommon.GetString(8808)},
        {Level.PurPle_1, ManualLangCommon.GetString(8808)},
        {Level.PurPle_2, ManualLangCommon.GetString(8808)},
        {Level.PurPle_3, ManualLangCommon.GetString(8808)},
    };

    /// <summary>
    /// Purple grades read their color from ColorUtils.UIColor_MAP while this class initializes.
    /// </summary>
    public static Dictionary<sbyte, Color> QUALITY_COLOR_MAP = new Dictionary<sbyte, Color>()
    {
        {Level.White, Color.white},
        {Level.Green, Color.green},
        {Level.Green_1, Color.green},
        {Level.Blue, Color.blue},
        {Level.Blue_1, Color.blue},
        {Level.Blue_2, Color.blue},
        {Level.Purple, ColorUtils.UIColor_MAP[(short)1001]},
        {Level.PurPle_1, ColorUtils.UIColor_MAP[(short)1001]},
        {Level.PurPle_2, ColorUtils.UIColor_MAP[(short)1001]},
        {Level.PurPle_3, ColorUtils.UIColor_MAP[(short)1001]},
    };

    /// <summary>
    /// Formats as six lowercase hex digits with leading zeros, so White's 0 yields "000000"; an
    /// unknown quality throws KeyNotFoundException.
    /// </summary>
    public static string GetQualityColorStr(sbyte quality)
    {
        return QUALITY_COLORVALUE_MAP[quality].ToString("x6");
    }

    public static  Dictionary<sbyte, int> QUALITY_COLORVALUE_MAP = new Dictionary<sbyte, int>()
    {
        {Level.White, 0},
        {Level.Green, 65280},
        {Level.Green_1, 65280},
        {Level.Blue, 3394815},
        {Level.Blue_1, 3394815},
        {Level.Blue_2, 3394815},
        {Level.Purple, 16153343},
        {Level.PurPle_1, 16153343},
        {Level.PurPle_2, 16153343},
        {Level.PurPle_3, 16153343},
    };

    /// <summary>
    /// Gives the step within a tier: 0 for the base grade and up to 3 for PurPle_3, e.g. Blue_2
    /// gives 2.
    /// </summary>
    public static Dictionary<sbyte, int> QUALITY_COLORADD_MAP = new Dictionary<sbyte, int>
    {
        {Level.White, 0},
        {Level.Green, 0},
        {Level.Green_1, 1},
        {Level.Blue, 0},
        {Level.Blue_1, 1},
        {Level.Blue_2, 2},
        {Level.Purple, 0},
        {Level.PurPle_1, 1},
        {Level.PurPle_2, 2},
        {Level.PurPle_3, 3},
    };

    /// <summary>
    /// Keyed 0 to 3 rather than by Level; values outside that range are absent.
    /// </summary>
    public static Dictionary<sbyte, string> QUALITY_ROLEBAG_FRAME_MAP = new Dictionary<sbyte, string>
    { 
        {0, "common_icon_frame_slice_white"},
        {1, "common_icon_frame_slice_green"},
        {2, "common_icon_frame_slice_blue"},
        {3, "common_icon_frame_slice_purple"},
    };        
	/// <summary>
	/// All four entries name the same sprite.
	/// </summary>
	public static Dictionary<sbyte, string> QUALITY_SOUL_STONE_FRAME_MAP = new Dictionary<sbyte, string>
	{ 
		{0, "common_item_frame_soulstone"},
		{1, "common_item_frame_soulstone"},
		{2, "common_item_frame_soulstone"},
		{3, "common_item_frame_soulstone"}};

    /// <summary>
    /// Only key 3 names a different sprite.
    /// </summary>
    public static Dictionary<sbyte, string> QUALITY_PIECE_FRAME_MAP = new Dictionary<sbyte, string>
    { 
        {0, "common_item_frame_fragment"},
        {1, "common_item_frame_fragment"},
        {2, "common_item_frame_fragment"},
        {3, "common_item_frame_fragment_purple"},
    }; 

    /// <summary>
    /// Keyed 1 to 3; there is no key 0.
    /// </summary>
    public static Dictionary<sbyte, string> QUALITY_MAIL_ICOM_MAP = new Dictionary<sbyte, string>
    { 
        {1, "mail_new"},
        {2, "mail_open"},
        {3, "mail_diamond"},
    }; 
    /// <summary>
    /// Grades run 0 to 9; within a tier the suffixed names count up, and MaxQuality is the last
    /// one.
    /// </summary>
    public static class Level
    { 
        public const sbyte White    = 0;
        public const sbyte Green    = 1;
        public const sbyte Green_1  = 2;
        public const sbyte Blue     = 3;
        public const sbyte Blue_1   = 4;
        public const sbyte Blue_2   = 5;
        public const sbyte Purple   = 6;
        public const sbyte PurPle_1 = 7;
        public const sbyte PurPle_2 = 8;
        public const sbyte PurPle_3 = 9;
    }

    /// <summary>
    /// Item type 4 selects the fragment table, 3 the soul-stone table, and every other type the bag
    /// table. A missing quality logs an error and returns string.Empty instead of throwing. For
    /// example type 4 with quality 3 returns "common_item_frame_fragment_purple", while type 1 with
    /// quality 5 is outside the bag table's 0 to 3 and returns empty.
    /// </summary>
    public static string GetQualitySpriteName(byte itemType, sbyte quality)
    {
        Dictionary<sbyte, string> spriteNameMap;
        switch (itemType)
        {
            case 4:
                spriteNameMap = QUALITY_PIECE_FRAME_MAP;
                break;
            case 3:
                spriteNameMap = QUALITY_SOUL_STONE_FRAME_MAP;
                break;
            default:
                spriteNameMap = QUALITY_ROLEBAG_FRAME_MAP;
                break;
        }
        if (spriteNameMap.ContainsKey(quality))
        {
            return spriteNameMap[quality];
        }
        Debug.LogError("not find QualitySpriteName: ==========  itemType[" + itemType + "] quality[" + quality + "]");
        return string.Empty;
    }
}
