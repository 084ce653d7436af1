/*
 * Shows one hero in the team selection list. SetContentImpl takes a RoleHero, and Refresh fills
 * the quality frame, star slots, level, icon and health view from it. Widgets are captured by type
 * and name as they are assembled, and OnAdd needs the star container to exist by then. ShowHealth
 * reads the player's current team type and sets isDeath, which OnItemTap checks before it either
 * raises item event 0 or shows the text ManualLangCommon gives for 35004 for two seconds.
 */
using UnityEngine;

/// <summary>
/// Team selection entry showing a hero's icon, quality frame, level, stars and, in expedition,
/// health.
/// </summary>
public class TeamHeroItem : ASUIItemBase
{
	public static class ComponentName
	{
		public const string Icon = "hero_icon";

		public const string Bg = "bg";

		public const string HeroContainer = "hero_container";

		public const string Mask = "mask";

		public const string HpBar = "hp_bar";

		public const string MpBar = "mp_bar";

		public const string BarNode = "bar";

		public const string HealthNode = "health";

		public const string Level = "hero_level";

		public const string DeathBg = "death_bg";

		public const string StarItem = "hero_star_item";
	}

	private UILabel _level;

	private SUIFactoryContainer _starContainer;

	private UIIcon _icon;

	private UISprite _bg;

	private GameObject maskSprite;

	private GameObject healthNode;

	private GameObject barNode;

	private UIProgressBar _hpBar;

	private UIProgressBar _mpBar;

	private UISprite _deathBg;

	public RoleHero teamHeroData;

	private bool canMask;

	private bool _isSelected;

	private bool isDeath;

	public override void SetContentImpl(object content)
	{
		// If content is null, the previous hero stays. If content is not a RoleHero, teamHeroData
		// becomes null and Refresh is skipped, so the widgets keep showing the last hero.
		if (content == null)
		{
			return;
		}
		this.teamHeroData = (content as RoleHero);
		if (this.teamHeroData != null)
		{
			this.Refresh();
		}
	}

	public bool isSelected
	{
		get
		{
			return this._isSelected;
		}
		// maskSprite must already have been found by Init before this setter runs, because the
		// setter reads maskSprite.gameObject.
		set
		{
			_isSelected = value;
			NGUITools.SetActive(this.maskSprite.gameObject, value);
		}
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
		// Labels and containers are not filtered by name. Every label goes into _level and every
		// container into _starContainer, so the last one assembled is the one kept.
		case DynamicUIControlData.WidgetType.Lable:
		{
			SUILableWidget labelWidget = widget as SUILableWidget;
			this._level = labelWidget.lable;
			break;
		}
		case DynamicUIControlData.WidgetType.Container:
		{
			SUIContainerWidget containerWidget = widget as SUIContainerWidget;
			this._starContainer = containerWidget.container;
			break;
		}
		case DynamicUIControlData.WidgetType.Sprite:
		{
			SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
			string name = spriteWidget.sprite.name;
			switch (name)
			{
			case "bg":
				this._bg = spriteWidget.sprite;
				break;
			case "hero_icon":
				// The icon is the UIIcon component on the sprite named hero_icon. Refresh sets its
				// IconID from the hero's HeadId.
				this._icon = spriteWidget.sprite.GetComponent<UIIcon>();
				break;
			case "death_bg":
				this._deathBg = spriteWidget.sprite;
				break;
			}
			break;
		}
		case DynamicUIControlData.WidgetType.ProgressBar:
		{
			SUIProgressBarWidget progressBarWidget = widget as SUIProgressBarWidget;
			string barName = progressBarWidget.progressbar.name;
			switch (barName)
			{
			case "hp_bar":
				this._hpBar = progressBarWidget.progressbar;
				break;
			case "mp_bar":
				this._mpBar = progressBarWidget.progressbar;
				break;
			}
			break;
		}
		}
		// Init runs after every widget, so the child lookups are repeated each time.
		this.Init();
	}

	public override void OnAdd()
	{
		// _starContainer must have been assembled before this runs, or SetPrefab is called on
		// null.
		base.OnAdd();
		SetModule(SteinModuleId.Team);
		this._starContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<HeroStaticStarItem>(LoadGameObject("hero_star_item")));
	}

	private void Init()
	{
		this.maskSprite = base.GetGameObjectInChildren("mask", null);
		this.healthNode = base.GetGameObjectInChildren("health", null);
		this.barNode = base.GetGameObjectInChildren("bar", null);
		this.isSelected = false;
	}

	private void OnItemTap()
	{
		// isDeath comes from the last ShowHealth call. It can only be true while the team type is
		// 7.
		if (!this.isDeath)
		{
			InvokeItemEvent(0);
		}
		else
		{
			string deathText = ManualLangCommon.GetString(35004);
			AlertHelper.ShowTextAlert(deathText, 2f);
		}
	}

	private void Refresh()
	{
		this.isSelected = false;
		// Sets only the flag for heroes already in the team; the mask that the setter toggles
		// stays hidden.
		if (this.IsInTeam(this.teamHeroData))
		{
			this._isSelected = true;
		}
		this.UpdateQuality(this.teamHeroData.Quality);
		// One empty slot per star, e.g. 3 stars gives three items.
		this._starContainer.SetContents(new object[(int)this.teamHeroData.StarLevel], (int)this.teamHeroData.StarLevel);
		this._level.text = this.teamHeroData.Level.ToString();
		this._icon.IconID = this.teamHeroData.HeadId;
		this.ShowHealth();
	}

	private bool IsInTeam(RoleHero hero)
	{
		GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
		// Checks the hero ids of the team for the current team type one by one. The first match
		// returns true.
		GameHero[] array = teamManager.GetTeam(teamManager.currentTeamType).ToArray();
		foreach (GameHero gameHero in array)
		{
			if (gameHero.heroId == hero.heroId)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateQuality(sbyte quality)
	{
		this._bg.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[quality];
	}

	private void ShowHealth()
	{
		GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
		byte currentTeamType = teamManager.currentTeamType;
		this.isDeath = false;
		// Team type 7 shows health. An hp of -1 counts as full health; 0 or any other negative
		// value marks the hero dead, and a dead hero cannot be tapped.
		if (currentTeamType == 7)
		{
			NGUITools.SetActive(this.healthNode, true);
			if (this.teamHeroData.expeditionHp > 0 || this.teamHeroData.expeditionHp == -1)
			{
				NGUITools.SetActive(this.barNode, true);
				NGUITools.SetActive(this._deathBg.gameObject, false);
				// e.g. expeditionHp 300 of MaxHealth 1200 fills the bar to 0.25.
				int hp = (this.teamHeroData.expeditionHp != -1) ? this.teamHeroData.expeditionHp : ((int)this.teamHeroData.MaxHealth);
				this._hpBar.value = (float)hp / (float)this.teamHeroData.MaxHealth;
				// Energy has no -1 case. expeditionMp is divided by MaxEnergy as it is, e.g. 50 of
				// 100 gives 0.5.
				this._mpBar.value = (float)this.teamHeroData.expeditionMp / (float)this.teamHeroData.MaxEnergy;
			}
			else
			{
				this.isDeath = true;
				NGUITools.SetActive(this.barNode, false);
				NGUITools.SetActive(this._deathBg.gameObject, true);
			}
		}
		else
		{
			// For any team type other than 7, the whole health node is hidden and isDeath stays
			// false, so any hero in that list can be tapped.
			NGUITools.SetActive(this.healthNode, false);
		}
	}
}
