/*
 * Displays one chest reward in a list. SetContentImpl reads the ChestRewardItem content, shows it
 * either as an item or as a hero, and builds the matching tip payload. Pressing the frame opens a
 * tip with that payload through the Tip module, and releasing it closes the tip.
 * TreasureRewardHeroData wraps a HeroData so the hero tip can read it through ITipHeroData.
 * ResetDepth puts each reward's widgets in their own depth band, chosen by the reward's index, so
 * neighbouring items do not interleave.
 */
using System;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// Forwards ITipHeroData reads to a HeroData; SetHeroData must run before any getter, or the
/// getters dereference null.
/// </summary>
public class TreasureRewardHeroData : ITipHeroData
{
    protected HeroData _heroData;

    public void SetHeroData(HeroData heroData)
    {
        _heroData = heroData;
    }

    public int heroHeadId
    {
        get { return _heroData.heroHeadId; }
    }

    public sbyte starLevel
    {
        get { return _heroData.starLevel; }
    }

    public sbyte quality
    {
        get { return _heroData.quality; }
    }

    /// <summary>
    /// True exactly when heroType equals 4.
    /// </summary>
    public bool isBoss
    {
        get { return _heroData.heroType == 4; }
    }

    public string heroName
    {
        get { return _heroData.heroName; }
    }

    /// <summary>
    /// Always reports level 1; the HeroData is not consulted.
    /// </summary>
    public int level
    {
        get { return 1; }
    }

    public string desc
    {
        get { return _heroData.desc; }
    }
}

public class TreasureRewardItem : ASUIItemBase
{
    private UISprite itemFrame;
    private UISprite effectSprite;
    private UIIcon itemIcon;
    private UILabel itemCount;

    private TipModel.HeroTipData heroTipData;
    private TipModel.ItemTipData itemTipData;

    public ChestRewardItem RewardItemData
    {
        get { return _content as ChestRewardItem; }
    }

    public override void SetContentImpl(object content)
    {
        // A null content leaves the widgets and tip data of the previous content in place.
        if (content == null) return;

        // Both are cleared first so a reused item never keeps the previous reward's tip; exactly
        // one is set again below, or neither for an unhandled rewardType.
        itemTipData = null;
        heroTipData = null;

        AddTipEventListner(itemFrame.gameObject);

        switch (RewardItemData.rewardType)
        {
            case RewardID.Consumable:
            case RewardID.Outfit:
            case RewardID.Scroll:
            case RewardID.SoulStone:
            case RewardID.Fragment:
                ItemData item = ItemDataForm.GetInstance().GetData(RewardItemData.id);
                UpdateAsItem(item);
                break;
            case RewardID.Hero:
                HeroData hero = GameHeroDataForm.GetInstance().GetData(RewardItemData.id);
                // A num of 0 shows the hero itself; any other count shows the hero's soul stone
                // item with that count.
                if (RewardItemData.num == 0)
                {
                    UpdateAsHero(hero);
                }
                else
                {
                    ItemData ss = ItemDataForm.GetInstance().GetData(hero.soulStoneId);
                    UpdateAsItem(ss);
                }
                break;
        }
        ResetDepth();
    }

    protected void UpdateAsHero(HeroData hero)
    {
        NGUITools.SetActive(itemCount.gameObject, false);
        itemIcon.IconID = hero.heroHeadId;
        RoleBagCommon.UpdateItemQuality(itemFrame, hero.quality);
        heroTipData = new TipModel.HeroTipData();
        var tipHeroData = new TreasureRewardHeroData();
        tipHeroData.SetHeroData(hero);
        heroTipData.Data = tipHeroData;

        if (effectSprite != null)
            NGUITools.SetActive(effectSprite.gameObject, false);
    }

    protected void UpdateAsItem(ItemData item)
    {
        itemCount.text = RewardItemData.num.ToString();
        // The count is shown only for stacks above 1.
        NGUITools.SetActive(itemCount.gameObject, RewardItemData.num > 1);
        itemIcon.IconID = item.icon;
        itemFrame.spriteName = HeroQualityGeneral.GetQualitySpriteName(item.type, item.quality);
        itemTipData = new TipModel.ItemTipData();
        itemTipData.Data = item;

        // The effect sprite is optional in the prefab; it shows for quality 2 and above.
        if (effectSprite != null)
            NGUITools.SetActive(effectSprite.gameObject, item.quality >= 2);
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                var spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "goods_frame":
                        itemFrame = spriteWidget.sprite;
                        break;

                    case "goods_icon":
                        itemIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;

                    case "good_item_effect":
                        effectSprite = spriteWidget.sprite;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Lable:
                var labelWidget = widget as SUILableWidget;
                switch (labelWidget.lable.name)
                {
                    case "goods_count":
                        itemCount = labelWidget.lable;
                        break;
                }
                break;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        itemTipData = null;
        heroTipData = null;
    }

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, Btn_Onpressed);
    }

    /// <summary>
    /// On press, the tip payload is whichever tip data is set, with itemTipData winning if both
    /// were set; with neither, the Open command carries null. Release always closes the current
    /// tip.
    /// </summary>
    void Btn_Onpressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            Object data = null;

            if (heroTipData != null)
            {
                heroTipData.AnchorPos = GetShowPos();
                heroTipData.pivot = UIWidget.Pivot.Bottom;

                data = heroTipData;
            }

            if (itemTipData != null)
            {
                itemTipData.AnchorPos = GetShowPos();
                itemTipData.pivot = UIWidget.Pivot.Bottom;

                data = itemTipData;
            }

            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipModule.TipCmd.Open, data));
        }
        else
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipModule.TipCmd.CloseCurTip, null));
    }

    /// <summary>
    /// Screen position just above the frame: a 100x80 frame gives a local offset of (50, 90, 0),
    /// which this transform moves to world space and the camera rendering this layer projects to
    /// the screen.
    /// </summary>
    private Vector3 GetShowPos()
    {
        Vector3 offset = new Vector3(itemFrame.width / 2, itemFrame.height + 10, 0f);
        Vector3 itemPos = Vector3.zero + offset;
        Vector3 worldPos = transform.TransformPoint(itemPos);
        Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
        Vector3 windowPos = camera.WorldToScreenPoint(worldPos);

        return windowPos;
    }

    /// <summary>
    /// depth % 7 keeps a widget's slot within 0-6, and 7*index lifts it into the reward's band:
    /// depth 3 at index 2 becomes 17. Depths that differ by 7 land on the same slot.
    /// </summary>
    private void ResetDepth()
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();

        foreach (UIWidget widget in widgets)
        {
            int num = widget.depth % 7;
            widget.depth = num + 7 * RewardItemData.index;
        }
    }
}
