/*
 * Shows a hero tooltip. As the dynamic UI is assembled, the callback stores each widget it
 * recognises by GameObject name. SetTipData then reads a HeroTipData and calls the SetHeroData
 * overload that matches the runtime type of its payload. That overload fills the quality frame,
 * boss flag, head icon, star row, name, level and description. The background is then stretched to
 * fit the description and the tip is placed with AutoAdjustPos. Each SetHeroData overload writes
 * to all the bound widgets without null checks, so assembly must have supplied every named widget
 * before data arrives.
 */
using UnityEngine;
using System;


public class UIHeroTip : UITipBase
{

	private UISprite border;
	private UIIcon enemyIcon;
	private GameObject IsBoss;
	private SUIFactoryContainer startList;
	private UILabel info;
	private UILabel lv;
	private UILabel heroName;


	private TipModule Module
	{
		get { return _module as TipModule; }
	}

	#region implement

	public override float Thickness
	{
		get { return 10; }
	}

	#region override base method

	public override SteinUILayer ownerLayer
	{
		get { return SteinUILayer.Tip; }
	}


	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{

		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
			case DynamicUIControlData.WidgetType.Sprite:

				SUISpriteWidget sprite = widget as SUISpriteWidget;
				// Sprites are matched by GameObject name, and names not listed fall through to
				// default and are ignored; "back" fills the shared background field used for
				// sizing.
				switch (sprite.sprite.name)
				{
					case "enemy_quality":
						border = sprite.sprite;
						break;
					case "flag_boss":
						IsBoss = sprite.sprite.gameObject;
						break;
					case "icon_head":
						enemyIcon = sprite.sprite.gameObject.GetComponent<UIIcon>();
						break;
					case "back":
						background = sprite.sprite;
						break;

					default: break;
				}

				break;
			case DynamicUIControlData.WidgetType.Container:

				SUIContainerWidget container = widget as SUIContainerWidget;
				if (container.container.name == "star_container")
				{
					startList = container.container;
					// The star container is bound here to its item type and prefab name, before
					// SetHeroData calls SetContents on it.
					this.SetPrefab<ListItem_OneSprite>(startList, "starItem_herotips", Module);
				}

				break;


			case DynamicUIControlData.WidgetType.Lable:

				SUILableWidget label = widget as SUILableWidget;
				switch (label.lable.name)
				{
					case "lb_info":
						info = label.lable;
						break;
					case "lb_lv":
						lv = label.lable;
						break;
					case "lb_name":
						heroName = label.lable;
						break;
						
					default: break;
				}
				break;
		}
	}


	protected override void ManualAssembleUI()
	{

	}


	protected override void InitUI()
	{

	}

	public override void SetTipData(System.Object tipData)
	{
		// The mouse position is the default anchor, replaced by AnchorPos only for a HeroTipData;
		// any other payload, or a null Data, sets the target alpha to 0 so Update hides the tip.
		mPos = Input.mousePosition;
		UIWidget.Pivot uiPivot = UIWidget.Pivot.TopLeft;
		TipModel.HeroTipData heroData = null;

		if (tipData is TipModel.HeroTipData)
		{
			heroData = tipData as TipModel.HeroTipData;
			mPos = heroData.AnchorPos;
			uiPivot = heroData.pivot;
		}

		if (heroData == null || heroData.Data == null)
		{
			mTarget = 0.0f;
			return;
		}
		else
		{
			mTarget = 1f;

			// The type tests run in order; if Data is none of the three types, the ITipHeroData
			// cast yields null and that overload returns without touching the widgets.
			if (heroData.Data is HeroData)
				SetHeroData((heroData.Data as HeroData));
			else if (heroData.Data is PlotEnemyData)
				SetHeroData(heroData.Data as PlotEnemyData);
			else SetHeroData(heroData.Data as ITipHeroData);


			if (background != null)
			{
				Transform tf = info.transform;
				Vector3 tfPos = tf.localPosition;
				Vector3 tfScale = tf.localScale;
				mSize = info.printedSize;
				mSize.y *= tfScale.y;
				Vector4 border = background.border;
				// border.y cancels out, so the height is the scaled printed height plus border.w
				// minus the label's local y; with printed height 40, scale 1, border.w 8 and label
				// at y -20, the height is 40 + 8 + 20 = 68.
				mSize.y += border.y + border.w + (-tfPos.y - border.y);
				background.height = Mathf.RoundToInt(mSize.y);
			}

			AutoAdjustPos(uiPivot);
		}
	}

	#endregion

	public void SetHeroData(ITipHeroData heroData)
	{
		if (heroData == null)
			return;

		UpdateQuality(heroData.quality);
		NGUITools.SetActive(IsBoss, heroData.isBoss);
		enemyIcon.IconID = heroData.heroHeadId;
		startList.SetContents(GetStartData(heroData.starLevel));
		startList.Reposition();
		heroName.text = GameHero.GetViewName(heroData.heroName,heroData.quality);
		lv.text = "Lv." + heroData.level;
		info.text = heroData.desc;
	}

	public void SetHeroData(HeroData heroData)
	{
		if (heroData == null)
			return;

		UpdateQuality(heroData.quality);
		NGUITools.SetActive(IsBoss, heroData.heroType == 4);
		enemyIcon.IconID = heroData.heroHeadId;
		startList.SetContents(GetStartData(heroData.starLevel));
		startList.Reposition();
		heroName.text = GameHero.GetViewName(heroData.heroName,heroData.quality);
		lv.text = "Lv." + heroData.level;
		info.text = heroData.desc;
	}

	public void SetHeroData(PlotEnemyData plotEnemyData)
	{
		if (plotEnemyData == null)
			return;

		SetHeroData(plotEnemyData.heroData);
		// Runs after the HeroData overload, so the plot's own boss flag overrides the heroType
		// check; if heroData is null, only the flag changes.
		NGUITools.SetActive(IsBoss, plotEnemyData.isBoss);
	}

	private object[] GetStartData(int num)
	{
		// Negatives become 0 and positives pass unchanged, so 3 yields three true entries (three
		// star items) and -2 an empty array.
		num = Mathf.Clamp(num, 0, num);
		var s = new object[num];
		for (int i = 0; i < num; i++)
		{
			s[i] = true;
		}
		return s;
	}

	public void UpdateQuality(sbyte quality)
	{
		// The raw quality value is the lookup key into the frame map.
		border.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[quality];
	}

	#endregion
}
