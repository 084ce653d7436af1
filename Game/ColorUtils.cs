/*
 * Maps short color IDs to UI colors and keeps each ID in two tables: a Unity Color in UIColor_MAP
 * and a six-digit hex string in UIColorStr_MAP. The static constructor fills both tables once,
 * before the class is first used. GetColor turns 0–255 channel values into the 0–1 floats that the
 * Color table needs, and GetColorStr reads the string table and falls back to a fixed value. The
 * sprite helpers tint a UIWidget through its color property and do nothing when given null.
 */
using UnityEngine;
using System.Collections.Generic;

  public class ColorUtils
{
    //颜色ID定义
    public const short ColorID_Tab_Active = 0;
    public const short ColorID_Tab_DeActive = 1;
    public const short ColorID_TabBtn_Active = 10;
    public const short ColorID_TabBtn_DeActive = 11;
    public const short ColorID_ScrollBar_Bg = 20;
    public const short ColorID_ScrollBar_Fore = 21;
    public const short ColorID_ScrollBar_AlphBg = 22;
    public const short ColorID_Yellow_Desc = 1000;
    public const short ColorID_Purple_Desc = 1001;
    public const short ColorID_Red_Desc = 1002;
    public const short ColorID_Yellow2_Desc = 1003;
    public const short ColorID_White = 1004;
    public const short ColorID_White1 = 1005;
    public const short ColorID_Yellow3 = 1006;
    public const short ColorID_Blue = 1007;
	public const short ColorID_FIGHT_HPBAR_FRIENDS = 2001;
	public const short ColorID_FIGHT_HPBAR_ENEMY = 2002;
	//战斗伤害文字
	public const short ColorID_FIGHT_DAMAGE_FRENDLY_TOP = 2003;
	public const short ColorID_FIGHT_DAMAGE_FRENDLY_BOTTOM = 2004;
	public const short ColorID_FIGHT_DAMAGE_ENEMY_TOP = 2005;
	public const short ColorID_FIGHT_DAMAGE_ENEMY_BOTTOM = 2006;
	public const short ColorID_FIGHT_CRITDAMAGE_FRENDLY_TOP = 2007;
	public const short ColorID_FIGHT_CRITDAMAGE_FRENDLY_BOTTOM = 2008;
	public const short ColorID_FIGHT_ABSORB_TOP = 2009;
	public const short ColorID_FIGHT_ABSORB_BOTTOM = 2010;
	public const short ColorID_FIGHT_ALERT_RED_TOP = 2011;
	public const short ColorID_FIGHT_ALERT_RED_BOTTOM = 2012;
	public const short ColorID_FIGHT_ALERT_BLUE_TOP = 2013;
	public const short ColorID_FIGHT_ALERT_BLUE_BOTTOM = 2014;
    
    //ColorID to color
    public static Dictionary<short, Color> UIColor_MAP;

    //ColorID to string
    public static Dictionary<short, string> UIColorStr_MAP;

    /// <summary>
    /// Runs once, before the class is first used, and fills both public, writable maps through
    /// Dictionary.Add. The string table is written by hand beside the Color table, not computed
    /// from it, so a change to one does not reach the other. ScrollBar_AlphBg is the only Color
    /// that is not opaque (alpha 170, about 0.67), while its six-digit string carries no alpha.
    /// </summary>
    static ColorUtils()
    {
        //初始化
        UIColor_MAP = new Dictionary<short, Color>()
        {
            {ColorID_Tab_Active,GetColor(246,196,54)},
            {ColorID_Tab_DeActive,GetColor(158,153,141)},
            {ColorID_TabBtn_Active,GetColor(235,220,188)},
            {ColorID_TabBtn_DeActive,GetColor(54,36,11)},

            {ColorID_ScrollBar_Bg,GetColor(0,0,0)},
            {ColorID_ScrollBar_Fore,GetColor(88,88,88)},
            {ColorID_ScrollBar_AlphBg,GetColor(0,0,0,170)},

            {ColorID_Yellow_Desc,GetColor(246,196,54)},
            {ColorID_Purple_Desc,GetColor(246,122,255)},
            {ColorID_Red_Desc,GetColor(244,0,0)},
            {ColorID_Yellow2_Desc,GetColor(220,147,60)},
            {ColorID_White,GetColor(246,232,211)},
            {ColorID_White1,GetColor(255,255,255)},
            {ColorID_Yellow3,GetColor(255,200,82)},
            {ColorID_Blue,GetColor(1,192,255)},
			//战斗相关颜色
			{ColorID_FIGHT_HPBAR_FRIENDS,GetColor(30,255,0)},
			{ColorID_FIGHT_HPBAR_ENEMY,GetColor(249,8,0)},
			{ColorID_FIGHT_DAMAGE_FRENDLY_TOP,GetColor(225,228,210)},
			{ColorID_FIGHT_DAMAGE_FRENDLY_BOTTOM,GetColor(225,75,34)},
			{ColorID_FIGHT_DAMAGE_ENEMY_TOP,GetColor(225,228,210)},
			{ColorID_FIGHT_DAMAGE_ENEMY_BOTTOM,GetColor(255,0,0)},
			{ColorID_FIGHT_CRITDAMAGE_FRENDLY_TOP,GetColor(245,199,74)},
			{ColorID_FIGHT_CRITDAMAGE_FRENDLY_BOTTOM,GetColor(198,59,42)},
			{ColorID_FIGHT_ABSORB_TOP,GetColor(0,255,0)},
			{ColorID_FIGHT_ABSORB_BOTTOM,GetColor(0,255,0)},
			{ColorID_FIGHT_ALERT_RED_TOP,GetColor(255,76,23)},
			{ColorID_FIGHT_ALERT_RED_BOTTOM,GetColor(216,32,0)},
			{ColorID_FIGHT_ALERT_BLUE_TOP,GetColor(87,194,248)},
			{ColorID_FIGHT_ALERT_BLUE_BOTTOM,GetColor(69,97,197)}
        };

        //初始化
        UIColorStr_MAP = new Dictionary<short, string>()
        {
            {ColorID_Tab_Active,"F6C436"},
            {ColorID_Tab_DeActive,"9E998D"},
            {ColorID_TabBtn_Active,"EBDCBC"},
            {ColorID_TabBtn_DeActive,"36240B"},

            {ColorID_ScrollBar_Bg,"000000"},
            {ColorID_ScrollBar_Fore,"585858"},
            {ColorID_ScrollBar_AlphBg,"000000"},
            {ColorID_Yellow_Desc,"F6C436"},
            {ColorID_Purple_Desc,"F67AFF"},
            {ColorID_Red_Desc,"F40000"},
            {ColorID_Yellow2_Desc,"DC933C"},
            {ColorID_White,"F6E8D3"},
            {ColorID_White1,"FFFFFF"},
            {ColorID_Yellow3,"FFC852"},
            {ColorID_Blue,"01C0FF"},
			//战斗相关颜色
			{ColorID_FIGHT_HPBAR_FRIENDS,"1EFF00"},	//代表玩家blood的颜色,enemy为怪物的数据
			{ColorID_FIGHT_HPBAR_ENEMY,"F90800"},
			{ColorID_FIGHT_DAMAGE_FRENDLY_TOP,"F6BA93"},
			{ColorID_FIGHT_DAMAGE_FRENDLY_BOTTOM,"E43624"},
			{ColorID_FIGHT_DAMAGE_ENEMY_TOP,"F03C1F"},
			{ColorID_FIGHT_DAMAGE_ENEMY_BOTTOM,"9A0F03"},
			{ColorID_FIGHT_CRITDAMAGE_FRENDLY_TOP,"F5C74A"},
			{ColorID_FIGHT_CRITDAMAGE_FRENDLY_BOTTOM,"C63B2A"},
			{ColorID_FIGHT_ABSORB_TOP,"00FF00"},
			{ColorID_FIGHT_ABSORB_BOTTOM,"00FF00"},
			{ColorID_FIGHT_ALERT_RED_TOP,"FF4C17"},
			{ColorID_FIGHT_ALERT_RED_BOTTOM,"D80020"},
			{ColorID_FIGHT_ALERT_BLUE_TOP,"57C2F8"},
			{ColorID_FIGHT_ALERT_BLUE_BOTTOM,"4561C5"}
        };
    }

    //r,g,b取值0-255
    public static Color GetColor(int r, int g, int b, int a=255)
    {
        // Divides each channel by 255 in float. For example, GetColor(246,196,54) gives about
        // (0.965, 0.769, 0.212, 1). Values outside 0–255 are not clamped here.
        return new Color((float)r / 255, (float)g / 255, (float)b / 255,(float)a/255);
    }

    /// <summary>
    /// An unknown ID returns the same string stored for ColorID_Tab_Active and ColorID_Yellow_Desc
    /// instead of throwing. The stored strings have no leading '#'.
    /// </summary>
    public static string GetColorStr(short colorId)
    {
        if (UIColorStr_MAP.ContainsKey(colorId))
        {
            return UIColorStr_MAP[colorId];
        }
        return "F6C436";
    }

    /// <summary>
    /// Color设置Sprite变灰
    /// </summary>
    /// <param name="widget"></param>
    public static void GraySprite(UIWidget widget)
    {
        if (widget == null)
        {
            return;
        }

        // Color.gray holds 0.5 in each channel, so the widget gets (0, 0.5, 0.5, 1).
        widget.color = new Color(0f, Color.gray.g, Color.gray.b);
    }

	/// <summary>
	/// Sets the tint to opaque white (1,1,1,1), the same value the two-argument GraySprite uses
	/// when isGray is false.
	/// </summary>
	public static void WhiteSprite(UIWidget widget)
	{
		if (widget == null)
		{
			return;
		}

		widget.color = Color.white;
	}

	/// <summary>
	///  按照isGray变灰或则白色
	/// </summary>
	/// <param name="widget"></param>
	/// <param name="isGray"></param>
	public static void GraySprite(UIWidget widget, bool isGray)
	{
		if (widget == null)
		{
			return;
		}

		if (isGray)
		{
            // This overload stores (0, 255, 255, 1) as given, not the (0, 0.5, 0.5, 1) that the
            // one-argument GraySprite writes, so the two give different colors when the value is
            // read back.
            widget.color = new Color(0f, 255f, 255f);
		}
		else
		{
			widget.color = Color.white;
		}
	}

}
