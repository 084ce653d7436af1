/*
 * Maps a plot type byte to its localized label: 0 is current, 1 is completed, 2 to 6 share the
 * locked text, and anything else gives an empty string.
 */
using System;

public class ChapterLang
{	 
	public static string GetPlotTypeName(byte plotType)
	{
		switch (plotType)
		{
			// 当前剧情

			case 0:
			return ManualLangCommon.GetString(1050);

			// 已完成剧情

			case 1:
			return ManualLangCommon.GetString(1051);

			// 未解锁剧情

			case 2: // 等级不足解锁
			case 3: // 前置剧情不完成解锁
			case 4: // 前置事件不完成解锁
			case 5: // 前置擂台不完成解锁
			case 6: // 竞速榜排行不足解锁
			return ManualLangCommon.GetString(1052);

			default:
			return String.Empty;
		}
	}
}
