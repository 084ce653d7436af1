/*
 * Renders one attachment entry in a list from an ExtragoodsInfo. It picks the icon and frame
 * quality from goodsType and writes the count label. Widgets are bound by name through
 * OnAutoWidgetAssebled, and SetContentImpl then passes the data to UpdategoodsInfo. Item, soul
 * stone, fragment and hero types read their icons from data tables, and the remaining types use
 * fixed icon IDs with a white frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtragoodsItem : ASUIItemBase
{

    #region 组件定义

    UISprite goodsFrame;
    UIIcon goodsIcon;
    UILabel goodsCount;
    UISprite goodsFrameIcon;

    #endregion
    #region 组件树名字
    private static Dictionary<string, int> dw = new Dictionary<string, int>()
	{
		{"goods_frame"    ,0},
        {"goods_count"    ,0},
        {"goods_icon"    ,0}
	};
    #endregion

    /// <summary>
    /// A null content returns at once and leaves the widgets showing whatever they held before.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        ExtragoodsInfo goodsData = content as ExtragoodsInfo;

        UpdategoodsInfo(goodsData);

    }
    /// <summary>
    /// goodsType is cast to RewardID to choose a branch. A type not listed here changes neither
    /// icon nor frame, and only the count label is updated. Most branches show goodsIcon and hide
    /// goodsFrameIcon.
    /// </summary>
    void UpdategoodsInfo(ExtragoodsInfo goodsData)
    {
        switch ((RewardID)goodsData.goodsType)
        {
            case RewardID.Consumable:
            case RewardID.Outfit:
            case RewardID.Scroll:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    // Table-backed types take both the icon and the quality from the ItemData row
                    // found by goodsID. Each type family has its own quality helper for the frame.
                    ItemData itemDataTmp = ItemDataForm.GetInstance().GetData(goodsData.goodsID);
				    goodsIcon.IconID = itemDataTmp.icon;
				    RoleBagCommon.UpdateItemQuality(goodsFrame , itemDataTmp.quality);
                    break;
                }

            case RewardID.Body_Power:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    goodsIcon.IconID = 3000007;
                    RoleBagCommon.UpdateWhiteQuality(goodsFrame);
                    break;
                }

            case RewardID.SoulStone:
                {
                    // An ID of -1 returns before anything is written, so both the icon and the
                    // count label keep what they showed before.
                    if (goodsData.goodsID == -1)
                    {
                        return;
                    }

                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    ItemData soulstone = ItemDataForm.GetInstance().GetData(goodsData.goodsID);
				    goodsIcon.IconID = soulstone.icon;
                    RoleBagCommon.UpdateSoulStoneQuality(goodsFrame, soulstone.quality);
                    break;
                }
            case RewardID.Fragment:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    ItemData fragment = ItemDataForm.GetInstance().GetData(goodsData.goodsID);
                    goodsIcon.IconID = fragment.icon;
                    RoleBagCommon.UpdatePieceQuality(goodsFrame, fragment.quality);
                    break;
                }
                
            case RewardID.LongLin_Bi:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    RoleBagCommon.UpdateWhiteQuality(goodsFrame);
                    goodsIcon.IconID = 3000002;
                    break;
                }
                
            case RewardID.DouJiao_Bi:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    RoleBagCommon.UpdateWhiteQuality(goodsFrame);
                    goodsIcon.IconID = 3000003;
                    break;
                }
                
            case RewardID.Coin:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    IReward reward = Reward.GetInstance().CreateReward(RewardID.Coin,goodsData.goodsID, goodsData.goodsNum);
                    RoleBagCommon.UpdateWhiteQuality(goodsFrame);
                    goodsIcon.IconID  = 3000000;
                    break;
                }

            case RewardID.Hero:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    RoleBagCommon.UpdateWhiteQuality(goodsFrame);
                    // Heroes take the head icon from the hero table instead of from ItemDataForm.
                    HeroData heroItem = GameHeroDataForm.GetInstance().GetData(goodsData.goodsID);
                    goodsIcon.IconID = heroItem.heroHeadId;
                    break;
                }

            // All four gold reward types share one icon and a white frame.
            case RewardID.Gold:
            case RewardID.Qd_Gold:
            case RewardID.Charge_Gold:
            case RewardID.Main_Gold:
                {
                    NGUITools.SetActive(goodsIcon.gameObject, true);
                    NGUITools.SetActive(goodsFrameIcon.gameObject, false);
                    IReward reward = Reward.GetInstance().CreateReward(RewardID.Main_Gold,goodsData.goodsID, goodsData.goodsNum);
                    RoleBagCommon.UpdateWhiteQuality(goodsFrame);
                    goodsIcon.IconID = 3000001;
                    break;
                }
        }


        // A count of exactly 1 shows no number, and any other count is shown as it is: 5 shows "5"
        // and 0 shows "0".
        if (goodsData.goodsNum == 1)
        {
            goodsCount.text = string.Empty;
        }
        else
        {
            goodsCount.text = goodsData.goodsNum.ToString();
        }
    }

    /// <summary>
    /// Sprites are matched by GameObject name, and names not listed are ignored. Every label widget
    /// is taken as goodsCount, so when there is more than one label the last one assembled wins.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = (SUISpriteWidget)widget;
                    switch (spriteWidget.sprite.name)
                    {
                        case "goods_frame":
                            goodsFrame = spriteWidget.sprite;
                            break;
                        case "goods_icon":
                            // The UIIcon component is stored rather than the sprite itself,
                            // because icons are set through IconID.
                            goodsIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                            break;
                        case "goods_sprite_icon":
                            goodsFrameIcon = spriteWidget.sprite;
                            break;
                    }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = (SUILableWidget)widget;
                goodsCount = labelWidget.lable;
                break;
        }
    }
}
