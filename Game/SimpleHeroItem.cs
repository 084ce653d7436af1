/*
 * Small hero portrait assigned to the Arena module. It binds one label as the level, one sprite as
 * the icon and a container for stars, and takes its own UISprite as the quality frame. It draws
 * either a GameHero or a HeroSimpleData; for the latter it looks up the head id in the hero data
 * table.
 */
using UnityEngine;
public class SimpleHeroItem : ASUIItemBase
{
	private UILabel _heroLevel;
	private UIIcon _heroIcon;
	private UISprite _heroFrame;
	private SUIFactoryContainer _starContainer;
	public override void OnAutoWidgetAssebled (DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled (widgetType, widget);
		switch(widgetType){
		// Widgets are not matched by name: each widget type maps to one field, and the last one
		// assembled of that type is kept.
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget lw = (SUILableWidget)widget;
			this._heroLevel = lw.lable;
			break;
		case DynamicUIControlData.WidgetType.Sprite:
			SUISpriteWidget sw = (SUISpriteWidget)widget;
			this._heroIcon = ((Component)sw.sprite).GetComponent<UIIcon>();
			break;
		case DynamicUIControlData.WidgetType.Container:
			SUIContainerWidget cw = (SUIContainerWidget)widget;
			this._starContainer = cw.container;
			break;
		}

	}
	public override void OnAdd ()
	{
		base.OnAdd ();
		this._heroFrame = base.GetComponent<UISprite> ();
		this.SetModule (SteinModuleId.Arena);
		this._starContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<HeroStaticStarItem>(this.LoadGameObject("arena_star_small")));
	}
	
	public override void SetContentImpl (object content)
	{
		if(content == null) {return;}
		_content = content;
		if(content is GameHero){
			GameHero hero = content as GameHero;
			if(hero==null) {return;}
			this._heroLevel.text = hero.Level.ToString();
			this._heroIcon.IconID = hero.HeadId;
			this._heroFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[hero.Quality];
			// The star container receives StarLevel empty entries, along with the same number as
			// its count.
			this._starContainer.SetContents(new object[hero.StarLevel],(int)hero.StarLevel);
		}else if(content is HeroSimpleData){
			HeroSimpleData heroSimpleData = content as HeroSimpleData;
			if(heroSimpleData==null) {return;}
			// The head id comes from the hero data entry for heroId; level, quality and stars come
			// from the simple data itself.
			HeroData heroData = GameHeroDataForm.GetInstance().GetData(heroSimpleData.heroId);
			this._heroLevel.text = heroSimpleData.level.ToString();
			this._heroIcon.IconID = heroData.heroHeadId;
			this._heroFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[heroSimpleData.quality];
			this._starContainer.SetContents(new object[heroSimpleData.starLevel],heroSimpleData.starLevel);
		}

	}
}
