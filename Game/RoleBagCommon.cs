/*
 * Holds item type codes and static helpers shared by the bag screens. Each quality helper sets a
 * frame sprite's name from one of HeroQualityGeneral's maps, using the quality level as the key.
 * It returns the same sprite so calls can chain. UpdateFrame chooses the map from the item's type
 * code, and UpdateScrollView resets a scroll view unless it is null.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// <para> 背包界面通用</para>
/// </summary>
public class RoleBagCommon
{
    /// <summary>
    /// Codes matched against ItemData.type in UpdateFrame and in RoleBagItemDetailUI's OnOpen and
    /// GetGoodsInfo.
    /// </summary>
    public const int Consumabel = 0;
    public const int Outfit = 1;
    public const int Scroll = 2;
    public const int SoulStone = 3;
    public const int Fragement = 4;

    public const int Sellabel = 0;
    public const int ExpMedicine = 1;
    public const int OfStone = 2;
    public const int SweepTicket = 3;

    /// <summary>
    /// 普通道具品质类型
    /// </summary>
    public static UISprite UpdateItemQuality([NotNull] UISprite itemFrame, sbyte level)
    {
        // The quality level is the key into the general bag frame map.
        itemFrame.spriteName = HeroQualityGeneral.QUALITY_ROLEBAG_FRAME_MAP[level];
        return itemFrame;
    }

    /// <summary>
    /// 更新魂魄石品质
    /// </summary>
    public static UISprite UpdateSoulStoneQuality([NotNull] UISprite itemFrame, sbyte level)
    {
        itemFrame.spriteName = HeroQualityGeneral.QUALITY_SOUL_STONE_FRAME_MAP[level];
        return itemFrame;
    }

    /// <summary>
    /// 更新名字背景
    /// </summary>
    /// <param name="itemFrame"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static UISprite UpdateHeroNameQulity(UISprite itemFrame, sbyte level)
    {
        itemFrame.spriteName = HeroQualityGeneral.QUALITY_HERO_NAME_FRAME_MAP[level];
        return itemFrame;
    }

    /// <summary>
    /// 更新碎片品质
    /// </summary>
    public static UISprite UpdatePieceQuality(UISprite itemFrame, sbyte level)
    {
        itemFrame.spriteName = HeroQualityGeneral.QUALITY_PIECE_FRAME_MAP[level];
        return itemFrame;
    }

    /// <summary>
    /// 更新头像品质
    /// </summary>
    public static UISprite UpdateHeroQuality(UISprite itemFrame, sbyte level)
    {
        itemFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[level];
        return itemFrame;
    }

    /// <summary>
    /// 重置为白色
    /// </summary>
    public static UISprite UpdateWhiteQuality(UISprite itemFrame)
    {
        // Entry 0 of the bag frame map serves as the white frame.
        itemFrame.spriteName = HeroQualityGeneral.QUALITY_ROLEBAG_FRAME_MAP[0];
        return itemFrame;
    }

    public static void UpdateFrame(ItemCell itemCell, UISprite itemFrame)
    {
        // Consumables, outfits and scrolls share the general item frame. Soul stones and fragments
        // use their own maps, and any other type leaves the frame unchanged.
        switch (itemCell.Data.type)
        {
            case Consumabel:
                UpdateItemQuality(itemFrame, itemCell.Data.quality);
                break;
            case Outfit:
                UpdateItemQuality(itemFrame, itemCell.Data.quality);
                break;
            case Scroll:
                UpdateItemQuality(itemFrame, itemCell.Data.quality);
                break;
            case SoulStone:
                UpdateSoulStoneQuality(itemFrame, itemCell.Data.quality);
                break;
            case Fragement:
                UpdatePieceQuality(itemFrame, itemCell.Data.quality);
                break;
        }
    }

    public static void UpdateMoneyType(MoneyType type, UISprite moneyType)
    {
        // Copies the sprite name from the money manager's entry for this money type.
        moneyType.spriteName = GameRolePlayer.GetInstance().moneyManager.GetMoneyByType(type).spriteName;
    }

    public static void UpdateScrollView(UIScrollView scrollView)
    {
        // A null view is skipped, so callers may pass a view that was never found.
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }
}
