/*
 * Holds integer ids for client data tables and language tables, language prefix numbers and
 * language names.
 */
using UnityEngine;

/// <summary>
/// 客户端数据通用定义，以及一些必须的资源路径等
/// </summary>
public class ClientDataCommon
{
    /// <summary>
    /// Table ids run from 0 to 19 with no repeats, but not in declaration order: SKILL_VIEW is 18
    /// and BUFF_VIEW is 19, placed around BUFF and BUFF_EFFECT at 16 and 17.
    /// </summary>
    public const int CLIENT_DATA_ID_HERO = 0;
    public const int CLIENT_DATA_ID_MONSTER = 1;
    public const int CLIENT_DATA_ID_HERO_STAR = 2;
    public const int CLIENT_DATA_ID_HERO_QUALITY = 3;
    public const int CLIENT_DATA_ID_PLOT = 4;
    public const int CLIENT_DATA_ID_CHAPTER = 5;
    public const int CLIENT_DATA_ID_LEVEL = 6;
    public const int CLIENT_DATA_ID_ITEM_CONSUMABLE = 7;
    public const int CLIENT_DATA_ID_ITEM_OUTFIT = 8;
    public const int CLIENT_DATA_ID_ITEM_SCROLL = 9;
    public const int CLIENT_DATA_ID_ITEM_SOULSTONE = 10;
	public const int CLIENT_DATA_ID_ITEM_FRAGMENT = 11;
    public const int CLIENT_DATA_ID_ITEM = 12;
    public const int CLIENT_DATA_ID_ITEM_EQUIPHERO = 13;
    public const int CLIENT_DATA_ID_SKILL = 14;
    public const int CLIENT_DATA_ID_SKILL_EFFECT = 15;
    public const int CLIENT_DATA_ID_SKILL_VIEW = 18;
    public const int CLIENT_DATA_ID_BUFF = 16;
    public const int CLIENT_DATA_ID_BUFF_EFFECT = 17;
    public const int CLIENT_DATA_ID_BUFF_VIEW = 19;

    /// <summary>
    /// Language prefixes step by 100, one for each of the five LANG_NAME strings below.
    /// </summary>
    public const int CLENT_DATA_LANG_PREFIX_CHINESE = 100;
    public const int CLENT_DATA_LANG_PREFIX_ENGLISH = 200;
    public const int CLENT_DATA_LANG_PREFIX_BRAZILIAN = 300;
    public const int CLENT_DATA_LANG_PREFIX_POLISH = 400;
    public const int CLENT_DATA_LANG_PREFIX_TURLISH = 500;


    /// <summary>
    /// Language tables take ids 20 to 26, above every table id listed earlier, so the two groups
    /// never overlap.
    /// </summary>
    public const int CLIENT_DATA_ID_LANG_HERO = 20;
    public const int CLIENT_DATA_ID_LANG_PLOT = 21;
    public const int CLIENT_DATA_ID_LANG_CHAPTER = 22;
    public const int CLIENT_DATA_ID_LANG_ITEM = 23;
    public const int CLIENT_DATA_ID_LANG_SKILL = 24;
    public const int CLIENT_DATA_ID_LANG_UI = 25;
    public const int CLIENT_DATA_ID_LANG_UICLIENT = 26;

    /// <summary>
    /// One name per language, in the same order as the prefixes.
    /// </summary>
    public const string LANG_NAME_CHINESE = "LangChinese";
    public const string LANG_NAME_ENGLISH = "LangEnglish";
    public const string LANG_NAME_BRAZILIAN = "LangBrazilian";
	public const string LANG_NAME_POLISH = "LangPolish";
    public const string LANG_NAME_TURLISH = "LangTurlish";
	
}
