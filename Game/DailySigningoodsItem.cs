/*
 * One cell in the sign-in list. As its widgets are assembled, it binds them by name. On SetContent
 * it draws a DailySigninInfomation entry: signed mask, VIP doubling tag, icon, frame quality and
 * count. It also keeps the reward, hero or item data that the tip and claim screens read. It
 * listens for the player's sign-in state to update its signed mask, and reports presses and
 * releases on its button to the container as item events.
 */
using UnityEngine;

public class DiamondData
{
    public string diamondDes;
}

public class DailySigningoodsItem : ASUIItemBase
{
    public DailySigninInfomation dailyInfo;
    private UILabel goodsCount;
    private UILabel vipLevel;
    private UISprite goodsMask;
    private UISprite goodsSelect;
    private UISprite goodsTag;
    private UISprite goodsFrame;
    private UIIcon goodsIcon;
    private UISprite goodsEffect;
    private UIButton goodsBtnBg;
    /// <summary>
    /// Filled by goods type: _heroData for Hero and Diamond, _itemData for Consumable and
    /// SoulStone. rewardsInfo is filled for every entry. DailySigninUI and GetDailySigninUI read
    /// these fields.
    /// </summary>
    public IReward rewardsInfo;
    public ItemData _itemData;
    public HeroData _heroData;
    public DiamondData _diamond;

    public override void SetContentImpl(object content)
    {
        // Null content returns and leaves the cell as it was.
        if (content == null)
            return;
        DailySigninInfomation itemData = content as DailySigninInfomation;
        dailyInfo = itemData;
        this.UpdatesigninGoods(itemData);
        // The button must already be bound by OnAutoWidgetAssebled. Its press and release go to
        // OnGoodsClick.
        this.AddTipEventListner(this.goodsBtnBg.gameObject);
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
                    case "goods_count":
                        goodsCount = lableWidget.lable;
                        break;
                    case "vip_level":
                        vipLevel = lableWidget.lable;
                        break;
                    default:
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "goods_mask_background":
                        goodsMask = spriteWidget.sprite;
                        break;
                    case "goods_select":
                        goodsSelect = spriteWidget.sprite;
                        break;
                    case "goods_tag":
                        goodsTag = spriteWidget.sprite;
                        break;
                    case "goods_icon":
                        goodsIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    case "goods_frame":
                        goodsFrame = spriteWidget.sprite;
                        break;
                    case "item_effect":
                        goodsEffect = spriteWidget.sprite;
                        break;
                    default:
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget buttonWidget = widget as SUIButtonWidget;
                goodsBtnBg = buttonWidget.button;
                break;
            default:
                break;
        }
	}
    private void UpdatesigninGoods(DailySigninInfomation data)
    {
        // Any earlier subscription is removed first, so a reused item keeps a single handler.
        GameRolePlayer.GetInstance().OnDailysigninStateChange -= HandleOnDailysigninStateChange;
        GameRolePlayer.GetInstance().OnDailysigninStateChange += HandleOnDailysigninStateChange;

        // Days up to and including dailySigninTimes show the select and mask sprites. For example,
        // with 3 days signed, days 1 to 3 are marked and day 4 is not.
        if (data.curDay <= GameRolePlayer.GetInstance().dailySigninTimes)
        {
            goodsSelect.gameObject.SetActive(true);
            goodsMask.gameObject.SetActive(true);
        }
        else
        {
            goodsSelect.gameObject.SetActive(false);
            goodsMask.gameObject.SetActive(false);
        }
        
        // A doubled entry shows a tag built from needVipLevel; for example, level 3 gives V3*2.
        // This branch only switches the tag on.
        if (data.multipleRewards > 1)
        {
            vipLevel.text = "V" + data.needVipLevel + "*2";
            vipLevel.gameObject.SetActive(true);
        }

        // The reward is built from type, id and count. GetDailySigninUI switches on its RewardId.
        IReward rewardInfo = Reward.GetInstance().CreateReward((RewardID)data.goodsType, data.goodsID, data.goodsCount);
        rewardsInfo = rewardInfo;

        if (data.goodsType == (sbyte)RewardID.Hero)
        {
            HeroData goodsInfo = GameHeroDataForm.GetInstance().GetData(data.goodsID);
            _heroData = goodsInfo;
            goodsIcon.IconID = goodsInfo.heroHeadId;
            // The level is set to 1 on the HeroData returned by GameHeroDataForm, before the frame
            // is coloured by quality.
            goodsInfo.level = 1;
            RoleBagCommon.UpdateItemQuality(goodsFrame, goodsInfo.quality);
        }
        
        // Diamond uses a fixed icon and the frame at index 3 of the quality map. It also builds a
        // HeroData with the diamond's name and description, so the hero tip can show it.
        if (data.goodsType == (sbyte)RewardID.Diamond)
        {
            goodsFrame.spriteName = HeroQualityGeneral.QUALITY_ROLEBAG_FRAME_MAP[3];
            goodsIcon.IconID = 3000001;
            HeroData diamond = new HeroData();
            diamond.desc = ManualLangCommon.GetString(3502);
            diamond.heroHeadId = goodsIcon.IconID;
            diamond.heroName = ManualLangCommon.GetString(8800);
            _heroData = diamond;
        }
        
        if (data.goodsType == (sbyte)RewardID.Consumable || data.goodsType == (sbyte)RewardID.SoulStone)
        {
            // The icon comes from the reward object, while quality comes from ItemDataForm. Soul
            // stones use their own frame style.
            goodsIcon.IconID = rewardInfo.IconId;
            ItemData goodsInfo = ItemDataForm.GetInstance().GetData(data.goodsID);
            _itemData = goodsInfo;
            switch ((RewardID)data.goodsType)
            {
                case RewardID.Consumable:
                    RoleBagCommon.UpdateItemQuality(goodsFrame, goodsInfo.quality);
                    break;
                case RewardID.SoulStone:
                    RoleBagCommon.UpdateSoulStoneQuality(goodsFrame, goodsInfo.quality);
                    break;
                default:
                    break;
            }
        }
        goodsCount.text = data.goodsCount.ToString();
    }

    /// <summary>
    /// curValue is ignored. The mask is recomputed from dailySigninTimes with the same rule that
    /// UpdatesigninGoods uses.
    /// </summary>
    void HandleOnDailysigninStateChange(int curValue)
    {
        if (dailyInfo.curDay <= GameRolePlayer.GetInstance().dailySigninTimes)
        {
            goodsSelect.gameObject.SetActive(true);
            goodsMask.gameObject.SetActive(true);
        }
        else
        {
            goodsSelect.gameObject.SetActive(false);
            goodsMask.gameObject.SetActive(false);
        }
    }

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, OnGoodsClick);
    }

    /// <summary>
    /// A press sends pressItem (1) and a release sends clickItem (0). DailySigninUI treats anything
    /// other than pressItem as closing the tip.
    /// </summary>
    private void OnGoodsClick(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            InvokeItemEvent((int)GoodsItemClick.pressItem);
        }
        else
        {
            InvokeItemEvent((int)GoodsItemClick.clickItem);
        }
    }

    public enum GoodsItemClick
    {
        clickItem = 0,
        pressItem = 1
    }
}
