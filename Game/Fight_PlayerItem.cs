/*
 * Shows one hero in the fight HUD: portrait, quality frame, stars, HP and energy bars and status
 * effects, and casts the hero's ultimate skill when pressed. OnAutoWidgetAssebled captures the
 * widgets by name, and OnAdd and SetCharacter rely on those fields being set. SetCharacter fills
 * the widgets from a GameHero and subscribes to its model events. The event handler sets bar
 * targets that OnUpdate eases toward each frame and toggles the effects. The subscription is
 * removed on despawn, on removal and when another hero is bound.
 */
using UnityEngine;

public class Fight_PlayerItem : ASUIItemBase
{
	public class ComponentName
	{
		/// <summary>
		/// These names are compared with sprite object names and progress bar widget names in
		/// OnAutoWidgetAssebled, and a widget matching none of them is ignored.
		/// </summary>
		public const string HeroQualityFrame = "bg";
		public const string HeroIcon = "headicon";
		public const string HP = "progress_noback_hp";
		public const string MP = "progress_noback_mp";
		public const string HpReduce = "progress_noback_hp_reduce";
		public const string MpReduce = "progress_noback_mp_reduce";
		public const string CanCastUltraSkillEffect = "can_cast_ultra_effect";
		public const string LowHealthEffect = "low_health_effect";
		public const string DeathMask = "death_mask";
		public const string StarItem = "fight_star_item";
	}

	#region UI Fields
	/// <summary>
	/// Bar change per second in value units, so at 0.8 a full bar moves from 1 to 0 in 1.25
	/// seconds.
	/// </summary>
	private const float progressBarAnimSpeed = 0.8f;

	private UIIcon heroIcon;
	private UISprite heroQualityFrame;
	private UISprite deathMask;

	private UIButton useUltraSkill;

	private UIProgressBar Hp;
	private UIProgressBar Mp;

	private UIProgressBar hpReduce;
	private UIProgressBar mpReduce;

	private SUIFactoryContainer starContainer;

	private UISpriteAnimation _canCastUltraSkillAnim;
	private TweenAlpha _lowHealthAnim;

	private bool _isUltraSkillEffectPlaying;
	private bool _isLowHealthEffectPlaying;
	/// <summary>
	/// Set on every SetContentImpl and cleared by ClearEffect; while false, both Play methods do
	/// nothing.
	/// </summary>
	private bool _effectFlag;

	private GameHero characterModel;

	/// <summary>
	/// Fractions the bars ease toward in OnUpdate; the matching anim flag stays true until the
	/// target is reached.
	/// </summary>
	private float _hpTargetValue;
	private float _mpTargetValue;

	private bool _hpAnimFlag;
	private bool _mpAnimFlag;
	#endregion

	#region Override compoment method
	public override void OnSpawned()
	{
		base.OnSpawned();
	}

	public override void OnDespawned()
	{
		base.OnDespawned();
		
		if (characterModel != null)
		{
			characterModel.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
		}
	}

	public override void SetContentImpl(object content)
	{
		_effectFlag = true;
		SetCharacter(content as GameHero);
	}

	public override void OnRemove()
	{
		base.OnRemove();

		if (characterModel != null)
		{
			characterModel.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
		}
	}
	
	public override void OnAdd()
	{
        base.OnAdd();

		SetModule(SteinModuleId.Fight);
		
		// starContainer must already have been assigned by OnAutoWidgetAssebled, or this throws.
		starContainer.SetPrefab(LoadGameObject(ComponentName.StarItem).EnsureComponent<HeroStaticStarItem>());
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
		base.OnAutoWidgetAssebled(widgetType, widget);

		switch (widgetType)
		{
			case DynamicUIControlData.WidgetType.Sprite:
				SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
				switch (spriteWidget.sprite.name)
				{
					case ComponentName.HeroIcon:
						heroIcon = spriteWidget.sprite.GetComponent<UIIcon>();
						break;
					case ComponentName.HeroQualityFrame:
						heroQualityFrame = spriteWidget.sprite;
						break;
					case ComponentName.CanCastUltraSkillEffect:
						_canCastUltraSkillAnim = spriteWidget.sprite.GetComponent<UISpriteAnimation>();
						// Both effects start hidden and are shown only by the Play methods.
						NGUITools.SetActive(_canCastUltraSkillAnim.gameObject, false);
						break;
					case ComponentName.LowHealthEffect:
						_lowHealthAnim = spriteWidget.sprite.GetComponent<TweenAlpha>();
						NGUITools.SetActive(_lowHealthAnim.gameObject, false);
						break;
					case ComponentName.DeathMask:
						deathMask = spriteWidget.sprite;
						break;
				}
				break;
			case DynamicUIControlData.WidgetType.Container:
				SUIContainerWidget containerWidget = widget as SUIContainerWidget;
				// Any container widget becomes the star container, so if there are several the
				// last one assembled wins.
				starContainer = containerWidget.container;
				break;
			case DynamicUIControlData.WidgetType.Button:
				SUIButtonWidget buttonWidget = widget as SUIButtonWidget;
				useUltraSkill = buttonWidget.button;
				break;
			case DynamicUIControlData.WidgetType.ProgressBar:
				SUIProgressBarWidget barWidget = widget as SUIProgressBarWidget;
				switch (barWidget.name)
				{
					case ComponentName.HP:
						Hp = barWidget.progressbar;
						break;
					case ComponentName.HpReduce:
						hpReduce = barWidget.progressbar;
						break;
					case ComponentName.MP:
						Mp = barWidget.progressbar;
						break;
					case ComponentName.MpReduce:
						mpReduce = barWidget.progressbar;
						break;
				}
				break;
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		// Rising bars move the main and reduce bars up together. Otherwise only the reduce bar
		// trails down to show what was lost. Example: hpReduce 0.6, target 0.5, deltaTime 0.05
		// gives a step of 0.04: 0.56, 0.52, then 0.48 clamps to 0.5 and the flag clears.
		float value = Time.deltaTime * progressBarAnimSpeed;

		if (_hpAnimFlag)
		{
			if (_hpTargetValue > Hp.value)
			{
				value += Hp.value;
				if (value > _hpTargetValue)
				{
					value = _hpTargetValue;
					_hpAnimFlag = false;
				}
				
				Hp.value = value;
				hpReduce.value = value;
			}
			else
			{
				value = hpReduce.value - value;
				if (value < _hpTargetValue)
				{
					value = _hpTargetValue;
					_hpAnimFlag = false;
				}

				hpReduce.value = value;
			}
		}
		
		// The step is recomputed because the HP branch overwrote value.
		value = Time.deltaTime * progressBarAnimSpeed;
		if (_mpAnimFlag)
		{
			if (_mpTargetValue > Mp.value)
			{
				value += Mp.value;
				if (value > _mpTargetValue)
				{
					value = _mpTargetValue;
					_mpAnimFlag = false;
				}

				Mp.value = value;
				mpReduce.value = value;
			}
			else
			{
				value = mpReduce.value - value;
				if (value < _mpTargetValue)
				{
					value = _mpTargetValue;
					_mpAnimFlag = false;
				}

				mpReduce.value = value;
			}
		}
	}

	private void HandleOnAnimComplete(int type)
	{
		// Type 0 stops the low health effect and any other value stops the ultimate effect; the
		// latter reads characterModel, so a hero must be bound.
		if (type == 0)
		{
			_isLowHealthEffectPlaying = false;
			NGUITools.SetActive(_lowHealthAnim.gameObject, false);
		}
		else
		{
			_isUltraSkillEffectPlaying = false;
			useUltraSkill.enabled = characterModel.CanCastUltra;
			NGUITools.SetActive(_canCastUltraSkillAnim.gameObject, false);
		}
	}
	#endregion
	
	public void SetCharacter(GameHero hero)
	{
		if (characterModel != null)
		{
			characterModel.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
		}
		_content = hero;

		characterModel = hero;
		// A dead hero gets the mask and a gray icon; a living one gets the mask hidden and full
		// white tint.
		UISprite sprite = heroIcon.GetComponent<UISprite>();
		if (characterModel.IsDead)
		{
			NGUITools.SetActive(deathMask.gameObject, true);
			ColorUtils.GraySprite(sprite, true);
		}
		else
		{
			NGUITools.SetActive(deathMask.gameObject, false);
			sprite.color = ColorUtils.GetColor(255, 255, 255, 255);
		}
		SetPlayerHeadIcon(characterModel.headIconName);
		
		// Quality is used directly as the key into the frame map.
		heroQualityFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[characterModel.Quality];

		Hp.value = characterModel.HealthPercent;
		hpReduce.value = characterModel.HealthPercent;
		_hpTargetValue = characterModel.HealthPercent;

		Mp.value = characterModel.EnergyPercent;
		mpReduce.value = characterModel.EnergyPercent;
		_mpTargetValue = characterModel.EnergyPercent;

		// One empty content per star lets the container spawn StarLevel star items.
		starContainer.SetContents(new object[(uint)characterModel.StarLevel], (int)characterModel.StarLevel);
		
		useUltraSkill.enabled = characterModel.CanCastUltra;

		// Bars were set exactly above, so no easing left over from a previous hero should run.
		_hpAnimFlag = false;
		_mpAnimFlag = false;
		
		characterModel.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent;
	}
	
	private void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param = null)
	{
		// While the battle has no living sprite, every event except Death is ignored.
		if (!GameBattleManager.GetInstance().havaLivingSprite && eventType != SteinCharacterModelEventType.Death)
		{
			return;
		}
		
		switch (eventType)
		{
			case SteinCharacterModelEventType.HealthUpdate:
				// Falling health jumps the main bar at once and leaves hpReduce to trail in
				// OnUpdate; rising health is filled by OnUpdate instead. Zero is forced even when
				// the target is already zero.
				if (model.HealthPercent < _hpTargetValue || model.HealthPercent == 0)
				{
					Hp.value = model.HealthPercent;
				}
				_hpTargetValue = model.HealthPercent;
				_hpAnimFlag = true;

				// Below 20 percent health the low health effect starts; otherwise it is stopped.
				if (model.HealthPercent < 0.2f)
					this.PlayLowHealthEffect();
				else
					this.HandleOnAnimComplete(0);
				break;
			case SteinCharacterModelEventType.EnergyUpdate:
				if (model.EnergyPercent < _mpTargetValue)
				{
					Mp.value = model.EnergyPercent;
				}
				_mpTargetValue = model.EnergyPercent;
				_mpAnimFlag = true;

				// Any energy below max stops the ultimate effect; full energy leaves it to the
				// CanCastUltra event.
				if(model.Energy != model.MaxEnergy)
					this.HandleOnAnimComplete(1);
				break;
			case SteinCharacterModelEventType.CanCastUltra:
				if (characterModel.CanCastUltra)
				{
					this.PlayCanCastUltraEffect();
				}
				else
				{
					this.HandleOnAnimComplete(1);
				}

				// In auto battle every CanCastUltra event tries a cast, and OnPressed casts
				// nothing when the hero cannot.
				if (GameBattleManager.GetInstance().autoBattle)
				{
					OnPressed();
				}
				break;
			case SteinCharacterModelEventType.Death:
				// Clearing effects also blocks the Play methods until the next SetContentImpl.
				ClearEffect();
				NGUITools.SetActive(deathMask.gameObject, true);
				ColorUtils.GraySprite(heroIcon.GetComponent<UISprite>(), true);
				break;
			case SteinCharacterModelEventType.ResurrectionSuccess:
				NGUITools.SetActive(deathMask.gameObject, false);
				ColorUtils.GraySprite(heroIcon.GetComponent<UISprite>(), false);
				break;
		}
	}

	private void SetPlayerHeadIcon(string iconName)
	{
		if (string.IsNullOrEmpty(iconName))
		{
			heroIcon.enabled = false;
			return;
		}
		// A non-numeric icon name makes int.Parse throw.
		heroIcon.IconID = int.Parse(iconName);
	}

	public void OnPressed()
	{
		// Presses do nothing when no hero is bound, when the hero is dead, or in NormalPVP
		// battles.
		if (characterModel == null || characterModel.IsDead || GameBattleManager.GetInstance().CurBattle.battleType == BattleType.NormalPVP)
		{
			return;
		}

		if (characterModel.CanCastUltra)
		{
			// The footprint is recorded only when at least three heroes are summoned.
			if (GameRolePlayer.GetInstance().heroManager.SummonedHeroNum >= 3)
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstCastManualSkill);

			characterModel.character.CastUltraSkill();
			GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick,new WidgetGuideEventData(this,DynamicUIControlData.WidgetType.Button,"bigskill_canuse"));
		}
	}

	public bool IsCanCastUltra
	{
		// True only while the ultimate effect is showing and the model can still cast.
		get { return _isUltraSkillEffectPlaying && characterModel.CanCastUltra; }
	}

	public void PlayLowHealthEffect()
	{
		if (_effectFlag && !_isLowHealthEffectPlaying)
		{
			_isLowHealthEffectPlaying = true;
			NGUITools.SetActive(_lowHealthAnim.gameObject, true);
			// Moves the tween's start value to the current alpha.
			_lowHealthAnim.SetStartToCurrentValue();
		}
	}

	public void PlayCanCastUltraEffect()
	{
		if (_effectFlag && !_isUltraSkillEffectPlaying)
		{
			if(useUltraSkill != null)
				useUltraSkill.enabled = characterModel.CanCastUltra;
			else
				UnityEngine.Debug.Log("useUltraSkill is null fight_item["+GetHashCode()+"]");
			_isUltraSkillEffectPlaying = true;
			NGUITools.SetActive(_canCastUltraSkillAnim.gameObject, true);
			// Restarts the sprite animation from its first frame.
			_canCastUltraSkillAnim.Reset();
		}
	}

	public void ClearEffect()
	{
		_effectFlag = false;
		// The flag is cleared first so later events cannot restart effects. Both effects are then
		// hidden, ultimate first, which reads characterModel.CanCastUltra to set the button.
		HandleOnAnimComplete(1);
		HandleOnAnimComplete(0);
	}
}
