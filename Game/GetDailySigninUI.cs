/*
 * Claim popup for one sign-in day, opened with the pressed DailySigningoodsItem as its parameter.
 * On open it shows the normal reward. It also shows a multiple column with the VIP requirement
 * when the day's reward is doubled and the player's VIP level reaches needVipLevel. Confirming
 * sends the sign-in message through DailySigninModule, opens the GetHeroReward menu for hero
 * rewards, and closes the popup. Closing clears the stored hero.
 */
using System;
using UnityEngine;

public class GetDailySigninUI : AStein2DUIBase
{

    /// <summary>
    /// Bound to the label named lb_get_des_2, which shows the VIP requirement text.
    /// </summary>
    private UILabel vipLevel;
    private UILabel normalName;
    private UILabel multipleName;
    private UISprite normalFrame;
    private UISprite multipleFrame;
    private UIIcon normalIcon;
    private UIIcon multipleIcon;
    /// <summary>
    /// Set only for hero rewards in UpdateSigninInfo. It decides whether confirming opens
    /// GetHeroReward, and OnClose resets it to null.
    /// </summary>
    private HeroData _curRoleHero;

    public override float Thickness
    {
        get
        {
            return 10f;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.ThirdPopup; }
    }

    protected override void ManualAssembleUI()
    {
    }

    private DailySigninModule Module
    {
        get { return _module as DailySigninModule; }
    }

    protected override void InitUI()
    {
    }
	public override void OnAutoWidgetAssebled (DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled (widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "lb_get_des_2":
                        vipLevel = lableWidget.lable;
                        break;
                    case "rewards_name_multiple":
                        multipleName = lableWidget.lable;
                        break;
                    case "rewards_name_normal":
                        normalName = lableWidget.lable;
                        break;
                    default:
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "rewards_frame_multiple":
                        multipleFrame = spriteWidget.sprite;
                        break;
                    case "rewards_frame_normal":
                        normalFrame = spriteWidget.sprite;
                        break;
                    case "rewards_icon_normal":
                        normalIcon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "rewards_icon_multiple":
                        multipleIcon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
	}
    
    /// <summary>
    /// Sends a null parameter. The hero check runs before CloseUI, so the hero reward menu opens
    /// while _curRoleHero is still set.
    /// </summary>
    private void OnBtnConfirm()
    {
        object param = null;
        Module.SendSigninMessage(param);
        if (_curRoleHero != null)
        {
            Module.OpenUI((int)DailySigninModule.DailysigninMenu.GetHeroReward, _curRoleHero);
        }
        Module.CloseUI(this);
    }

    public override void OnClose (object param)
	{
		base.OnClose (param);
        _curRoleHero = null;
	}

    /// <summary>
    /// Closes without sending the sign-in message.
    /// </summary>
    private void OnMaskQuit()
    {
        Module.CloseUI(this);
    }

	public override void OnOpen (object param)
	{
		base.OnOpen (param);
        UpdateSigninInfo(param);
	}

    private void UpdateSigninInfo(System.Object param)
    {
        DailySigningoodsItem curItem = param as DailySigningoodsItem;
        // A parameter that is not a DailySigningoodsItem, or is null, leaves every widget as it
        // was.
        if (curItem == null)
        {
            return;
        }

        // With no doubling, or with VIP below needVipLevel, the multiple column is hidden and
        // the normal reward is moved down by 55 to sit centred.
        if (curItem.dailyInfo.multipleRewards == 1)
        {
            multipleIcon.gameObject.SetActive(false);
            multipleFrame.gameObject.SetActive(false);
            multipleName.gameObject.SetActive(false);
            vipLevel.gameObject.SetActive(false);
            var adjustNormal = GetGameObjectInChildren("normal_rewards", null);
            adjustNormal.transform.localPosition = new Vector3(0f, -55f, 0f);
        }
        else if (GameRolePlayer.GetInstance().vipLevel < curItem.dailyInfo.needVipLevel)
        {
            multipleIcon.gameObject.SetActive(false);
            multipleFrame.gameObject.SetActive(false);
            multipleName.gameObject.SetActive(false);
            vipLevel.gameObject.SetActive(false);
            var adjustNormal = GetGameObjectInChildren("normal_rewards", null);
            adjustNormal.transform.localPosition = new Vector3(0f, -55f, 0f);
        }
        else
        {
            // Doubled reward with the VIP level met: string 8803 is formatted with needVipLevel,
            // the multiple column is shown, and the normal column returns to the origin.
            vipLevel.text = string.Format(ManualLangCommon.GetString(8803), curItem.dailyInfo.needVipLevel);
            multipleIcon.gameObject.SetActive(true);
            multipleFrame.gameObject.SetActive(true);
            multipleName.gameObject.SetActive(true);
            vipLevel.gameObject.SetActive(true);
            var adjustNormal = GetGameObjectInChildren("normal_rewards", null);
            adjustNormal.transform.localPosition = new Vector3(0f, 0f, 0f);
        }




        // A hero fills only the normal column. The multiple column's icon and name are not set in
        // this branch.
        if (curItem.dailyInfo.goodsType == (sbyte)RewardID.Hero)
        {
            normalIcon.gameObject.SetActive(true);
            HeroData goodsInfo = GameHeroDataForm.GetInstance().GetData(curItem.dailyInfo.goodsID);
            _curRoleHero = goodsInfo;
            normalIcon.IconID = goodsInfo.heroHeadId;
            normalName.text = goodsInfo.heroName;
            RoleBagCommon.UpdateItemQuality(normalFrame, goodsInfo.quality);
        }
        else
        {
            // Non-hero goods are chosen by the reward object's RewardId. Both columns show the
            // same name and count; for example, count 5 gives the item name followed by *5.
            switch (curItem.rewardsInfo.RewardId)
            {
                case RewardID.Consumable:
                case RewardID.SoulStone:
                    normalIcon.gameObject.SetActive(true);
                    normalIcon.IconID = curItem.rewardsInfo.IconId;
                    multipleIcon.IconID = curItem.rewardsInfo.IconId;
                    ItemData goodsInfo = ItemDataForm.GetInstance().GetData(curItem.dailyInfo.goodsID);
                    normalName.text = goodsInfo.goodsName + '*' + curItem.dailyInfo.goodsCount;
                    multipleName.text = goodsInfo.goodsName + '*' + curItem.dailyInfo.goodsCount;
                    switch ((RewardID)curItem.dailyInfo.goodsType)
                    {
                        case RewardID.Consumable:
                            RoleBagCommon.UpdateItemQuality(normalFrame, goodsInfo.quality);
                            RoleBagCommon.UpdateItemQuality(multipleFrame, goodsInfo.quality);
                            break;
                        case RewardID.SoulStone:
                            RoleBagCommon.UpdateSoulStoneQuality(normalFrame, goodsInfo.quality);
                            RoleBagCommon.UpdateSoulStoneQuality(multipleFrame, goodsInfo.quality);
                            break;
                        default:
                            break;
                    }
                    break;
                // Gold uses a fixed icon and quality 3 frames, with string 8804 formatted with the
                // count. Unlike the other cases, this branch does not activate the normal icon.
                case RewardID.Gold:
                    normalIcon.IconID = 3000001;
                    RoleBagCommon.UpdateItemQuality(normalFrame, 3);
                    RoleBagCommon.UpdateItemQuality(multipleFrame, 3);
                    multipleIcon.IconID = 3000001;
                    normalName.text = string.Format(ManualLangCommon.GetString(8804), curItem.dailyInfo.goodsCount);
                    multipleName.text = string.Format(ManualLangCommon.GetString(8804), curItem.dailyInfo.goodsCount);
                    break;
                // Any other reward type leaves both columns as they were.
                default:
                    break;
            }
        }

    }
}
