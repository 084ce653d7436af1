/*
 * Hero portrait on the battle-result screen. Widgets are bound as they are assembled, and the star
 * prefab is attached in OnAdd. SetContentImpl draws a GameHero's head, quality frame, stars and
 * experience gain, and seeds the experience bar from the battle result. It also records the target
 * fill and the level gain from the player's current hero data. Once expAnimFlag is set, OnUpdate
 * fills the bar frame by frame, wrapping it once per level gained, and PlayLevelUpAnim raises the
 * level-up sprite when the fill ends.
 */
using UnityEngine;

public class BattleResultHeroItem : ASUIItemBase
{
	/**界面组件名*/
	public class ComponentName{
		public const string HeadFrame = "head_frame";
		public const string HeroIcon = "headicon";
		public const string LevelUp = "levelup";
		public const string ExpSlider = "progressBar_slider";
		public const string StarContainer = "startList";
		public const string DeathBg = "death_bg";
		public const string HpBar = "hp_bar";
		public const string MpBar = "mp_bar";
		public const string Bar = "bar";
		public const string ExpBar = "progressBar_slider";
		public const string FullExpSprite = "full_exp_sprite";
		public const string StarItem = "hero_star_item";
	}

	/// <summary>
	/// Bar fill per second: 0.8 means an empty-to-full pass takes 1.25 seconds.
	/// </summary>
	private const float progressBarAnimSpeed = 0.8f;
	private UISprite _headFrame;
	private UIIcon _headIcon;
	private UISprite _levelUp;
	private UIProgressBar_HideFGWhen0 _expSlider;
	private SUIFactoryContainer _starContainer;
	private UILabel _exp;
	private UIProgressBar _hpBar;
	private UIProgressBar _mpBar;
	private UISprite _deathBg;
	private UISprite _fullExpSprite;
	private GameObject _bar;

	/// <summary>
	/// Fill the animation must end at: the server hero's current experience over its maximum, as a
	/// fraction.
	/// </summary>
	private float expTargetValue;
	/// <summary>
	/// OnUpdate animates only while this is true. SetContentImpl clears it, and the animation
	/// clears it when it finishes, so starting the fill is up to whoever sets it.
	/// </summary>
	public bool expAnimFlag;
	/// <summary>
	/// Levels gained: the content hero's level minus the level stored in the battle result. When
	/// this is above zero, the bar wraps that many times.
	/// </summary>
	private int levelChangeValue;
	private int expAnimCount;

	private void ManualAssembleComponent(){
		// Both lookups run after every assembled widget, searching the children by name each time.
		this._expSlider = SteinGeneralUtils.GetGameObjectInChildren(ComponentName.ExpSlider,base.transform).GetComponent<UIProgressBar_HideFGWhen0>();
		this._bar = GetGameObjectInChildren(ComponentName.Bar);
	}

	public override void OnAutoWidgetAssebled (DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled (widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sw = (SUISpriteWidget)widget;
                switch (sw.sprite.name)
                {
                    case ComponentName.HeadFrame:
                        this._headFrame = sw.sprite;
                        break;
                    case ComponentName.HeroIcon:
                        this._headIcon = ((Component)sw.sprite).GetComponent<UIIcon>();
                        break;
                    case ComponentName.LevelUp:
                        this._levelUp = sw.sprite;
                        break;
                    case ComponentName.DeathBg:
                        this._deathBg = sw.sprite;
                        break;
                    case ComponentName.FullExpSprite:
                        this._fullExpSprite = sw.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cw = (SUIContainerWidget)widget;
                this._starContainer = cw.container;
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lw = (SUILableWidget)widget;
                this._exp = lw.lable;

                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                SUIProgressBarWidget pw = (SUIProgressBarWidget)widget;
                switch (pw.progressbar.name)
                {
                    case ComponentName.HpBar:
                        this._hpBar = pw.progressbar;
                        break;
                    case ComponentName.MpBar:
                        this._mpBar = pw.progressbar;
                        break;
                }
                break;
		}
		this.ManualAssembleComponent ();
	}
	
	public override void OnAdd ()
	{
		base.OnAdd ();
        this.SetModule (SteinModuleId.CombatResult);
		_starContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<HeroStaticStarItem>(LoadGameObject(ComponentName.StarItem)));
	}
	
	public override void SetContentImpl (object content)
	{
		GameHero hero = content as GameHero;
	    if (hero == null) return;
	    this._headIcon.IconID = hero.HeadId;
        this._headFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[hero.Quality];
	    // Passes an array of StarLevel null entries, so only its length carries information.
	    this._starContainer.SetContents(new object[hero.StarLevel]);

	    AGameBattle curBattle = GameBattleManager.GetInstance().CurBattle;

		this._exp.text = "EXP +" + curBattle.battleResult.heroExp;
		// The bar starts at the experience recorded in the battle result over the hero's maximum,
		// e.g. 300 of 1000 starts it at 0.3.
		this._expSlider.value = (float)curBattle.battleResult.GetExp(hero.heroId) / hero.MaxExp;

	    GameHero serverHero = GameRolePlayer.GetInstance().heroManager.GetHero(hero.heroId);
	    this.expTargetValue = (float)serverHero.CurExp / serverHero.MaxExp;
		this.levelChangeValue = hero.Level - curBattle.battleResult.GetLevel(hero.heroId);
		this.expAnimFlag = false;
		this.expAnimCount = 0;

		// The full-experience marker shows only when the server hero's current experience exactly
		// equals its maximum.
		if(serverHero.MaxExp == serverHero.CurExp){
			NGUITools.SetActive(_fullExpSprite.gameObject,true);
		}else{
			NGUITools.SetActive(_fullExpSprite.gameObject,false);
		}

		// The level-up sprite is moved back to its origin, and any existing position tween has its
		// start reset to that point, so a reused item replays the rise from the same place.
		this._levelUp.transform.localPosition = Vector3.zero;
		TweenPosition tp = this._levelUp.GetComponent<TweenPosition>();
		if(tp!=null){
            tp.SetStartToCurrentValue();
		}
		NGUITools.SetActive(this._levelUp.gameObject,false);

		byte currentTeamType = GameRolePlayer.GetInstance().teamManager.currentTeamType;
		// The death background and the hp/mp bars appear only for team type 7; for any other type
		// both stay hidden.
		if(currentTeamType == 7){
			if(hero.IsDead){
				NGUITools.SetActive(this._deathBg.gameObject,true);
				NGUITools.SetActive(this._bar,false);
			}else{
				NGUITools.SetActive(this._deathBg.gameObject,false);
				NGUITools.SetActive(this._bar,true);
				this._hpBar.value = hero.HealthPercent;
				this._mpBar.value = hero.EnergyPercent;
			}
		}else{
			NGUITools.SetActive(this._deathBg.gameObject,false);
			NGUITools.SetActive(this._bar,false);
		}

	}

	/// <summary>
	/// Does nothing unless at least one level was gained. Otherwise it shows the sprite and tweens
	/// it 67 units up over 0.4 seconds.
	/// </summary>
	private void PlayLevelUpAnim(){
		if(this.levelChangeValue>0){
			NGUITools.SetActive(this._levelUp.gameObject,true);
			TweenPosition.Begin(this._levelUp.gameObject,0.4f,new Vector3(0,67,0));
		}
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        float speed = Time.deltaTime * progressBarAnimSpeed;
        if (this.expAnimFlag)
        {
            if (this.levelChangeValue > 0) //升级了
            {
                // All wraps are done: move on toward the target, clamp to it and stop there.
                if (this.expAnimCount == this.levelChangeValue)
                {
                    speed += this._expSlider.value;
                    if (speed >= this.expTargetValue)
                    {
                        this.expAnimFlag = false;
                        speed = this.expTargetValue;
                        this.PlayLevelUpAnim();
                    }
                    this._expSlider.value = speed;
                }
                else
                {
                    // Still wrapping: on reaching 1 the bar resets to 0, dropping any overshoot,
                    // and one more wrap is counted. For example, two levels from 0.5 to a target
                    // of 0.3: fill to 1, wrap, fill to 1, wrap, then fill to 0.3 and stop.
                    this._expSlider.value += speed;
                    if (this._expSlider.value >= 1)
                    {
                        this._expSlider.value = 0;
                        this.expAnimCount++;
                    }

                }
            }
            else
            {
                // No level gained: advance toward the target and stop there. If the bar already
                // sits at or above the target, it snaps to the target on the first frame.
                speed += this._expSlider.value;
                if (speed >= this.expTargetValue)
                {
                    this.expAnimFlag = false;
                    speed = this.expTargetValue;
                    this.PlayLevelUpAnim();
                }
                this._expSlider.value = speed;
            }
        }
    }
}
