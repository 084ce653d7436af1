/*
 * Shows a story-guide dialogue with a 3D character model, a name label and typewritten text,
 * placed on screen by an anchor taken from GuideStepData. Widgets arrive one at a time through
 * OnAutoWidgetAssebled and are matched by name. OnOpen then reads the background size and, when
 * the step needs an alert, calls UpdateCharacterText. That method places the box through GetBgPos,
 * which takes a screen anchor point from GetPivotPosOfScreen and shifts it by the box size in
 * GetPivotLocalPos. It also configures GuideCam and loads the hero model. A tap on the mask first
 * completes the typewriter; a second tap reports the click, closes the dialogue and asks for the
 * next story step.
 */
using UnityEngine;

public class CharacterGuide3D : AStein2DUIBase
{
	#region Override Methods

	protected override void ManualAssembleUI()
	{
	}

	protected override void InitUI()
	{
	}

	#endregion

	#region Members

	UISprite _guideBg;
	UISprite _nameFrame;
	UISprite _character2dRect;
	UILabel _heroName;
	UILabel _guideText;
	TypewriterEffect _typeWrite;
	SUICharacterWidget _characterWidget;
	GuideStepData _guideStepData;

	/// <summary>
	/// Background size captured in OnOpen from _guideBg; the anchor offsets and the right-side
	/// portrait X both use it, so it must be set before UpdateCharacterText runs.
	/// </summary>
	int _maxWidth;
	int _maxHeight;

	//对白模式下的的卡牌X轴修正
	float modePos_LeftX = -90;
	float modePos_Y = 135;
	#endregion

	#region Override Attributes

	/// <summary>
	/// 所属的ui层级
	/// </summary>
	public override SteinUILayer ownerLayer
	{
		get
		{
			return SteinUILayer.Guide;
		}
	}
	/// <summary>
	/// UI类型 这个值将决定draw call
	/// </summary>
	public override SteinUIType UIType
	{
		get
		{
			return SteinUIType.Guide;
		}
	}

	public override float Thickness
	{
		get
		{
			return 10f;
		}
	}

	protected override int OpenSound { get { return -1; } }

	protected override int CloseSound { get { return -1; } }

	#endregion

	#region Do Callbacks 

	public override void OnAutoWidgetAssebled( DynamicUIControlData.WidgetType widgetType , ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
			case DynamicUIControlData.WidgetType.Character3D:
				_characterWidget = widget as SUICharacterWidget;
				break;
			case DynamicUIControlData.WidgetType.Sprite:
				SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
				switch (spriteWidget.sprite.name)
				{
					case "guide_bg":
						_guideBg = spriteWidget.sprite;
						break;
					case "name_frame":
						_nameFrame = spriteWidget.sprite;
						break;
					case "rect_character":
						_character2dRect = spriteWidget.sprite;
						break;
				}
				break;
			case DynamicUIControlData.WidgetType.Lable:
				SUILableWidget lableWid = widget as SUILableWidget;
				switch (lableWid.lable.name)
				{
					case "guide_text":
						_guideText = lableWid.lable;
						// The typewriter is attached here so OnPressedMask can check IsWriting;
						// AddMissingComponent reuses one already on the label.
						_typeWrite = NGUITools.AddMissingComponent<TypewriterEffect>(_guideText.gameObject);
						break;
					case "hero_name":
						_heroName = lableWid.lable;
						break;
				}
				break;
		}
	}

	/// <summary>
	/// 打开回调
	/// </summary>
	/// <param name="param">用于初始化ui的参数</param>
	public override void OnOpen(object param)
	{
		base.OnOpen(param);

		_guideStepData = param as GuideStepData;

		// A null param skips all layout and leaves _guideStepData null.
		if (param == null)
		{
			return;
		}

		// Size is read before UpdateCharacterText because GetBgPos and the right-side portrait
		// position depend on it.
		_maxWidth = _guideBg.width;
		_maxHeight = _guideBg.height;
		if (_guideStepData.needAlert)
		{
			UpdateCharacterText(_guideStepData);
		}

		// The box is shown only for steps with needAlert; without it, the text and model are not
		// updated.
		NGUITools.SetActive(_guideBg.gameObject, _guideStepData.needAlert);
	}
	
	/// <summary>
	/// 关闭回调
	/// </summary>
	public override void OnClose(object param)
	{
		if(_characterWidget != null)
		{
			_characterWidget.Release();
		}
		// 关闭强制3维摄像机
		GuideCam.GetInstance().SynCam(false, false, true);
				
		base.OnClose(param);

		// Cleared after the base close so a reopened instance does not keep the previous step.
		_guideStepData = null;
	}

	private void OnPressedMask()
	{
		// A tap while text is still typing only reveals the full text; a later tap ends the step.
		if( _typeWrite != null && _typeWrite.IsWriting )
		{
			_typeWrite.ShowAll();
		}
		else
		{
			// The order is fixed: the click is reported as a Button named "mask" from this UI,
			// then the UI closes, then NextStepStory is raised with no data.
			GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "mask"));
			Close(null);
			GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.NextStepStory, null);
		}

	}

	#endregion

	#region  Tools
	protected void UpdateCharacterText(GuideStepData data)
	{
		_guideBg.transform.localPosition = GetBgPos(data);

		_guideText.text = data.guideText;

		UIWidget.Pivot tarPivot = (UIWidget.Pivot)data.anchor;

		// Right-side anchors put the portrait past the box's right edge: with _maxWidth 600, x =
		// 600 - (-90) = 690. Other anchors use x = -90, left of the box.
		if (tarPivot == UIWidget.Pivot.Right || tarPivot == UIWidget.Pivot.BottomRight || tarPivot == UIWidget.Pivot.TopRight)
		{
			_character2dRect.transform.localPosition = new Vector3(_maxWidth - modePos_LeftX, modePos_Y, _character2dRect.transform.localPosition.z);
		}
		else
		{
			_character2dRect.transform.localPosition = new Vector3(modePos_LeftX, modePos_Y, _character2dRect.transform.localPosition.z);
		}

		// useMask drives both the 3D camera and the mask; isBalckMask picks mask alpha 0.8 rather
		// than 0.1 in GuideCam.
		bool use3DCamera = data.useMask;
		GuideCam.GetInstance().SynCam(use3DCamera, use3DCamera, data.isBalckMask);


		GameHero hero = data.GetBindHero();

		// With no bound hero, the name label and model keep what they showed before; SetDrty still
		// runs.
		if (hero != null)
		{
			_heroName.text = hero.heroName + " :";
			_characterWidget.SetCharacter(hero.MainBipId, hero.BodypardMap[0].resId, data.heroRotation, data.heroAction);
			_characterWidget.SetBackGround(-1, 1.2f, true);
		}

		_characterWidget.SetDrty();
	}

	Vector3 GetBgPos(GuideStepData data)
	{
		// 引导框锚点

		UIWidget.Pivot tarPivot = (UIWidget.Pivot)data.anchor;

		// 获取目标位置
		Vector3 outPos = GetPivotPosOfScreen(tarPivot);

		// 获取长宽
		outPos = GetPivotLocalPos(outPos,
									_maxWidth,
									_maxHeight,
									tarPivot);

		// For TopRight with UIHeight 640 and a 600x200 box: anchor (568,320) minus (600,200) gives
		// (-32,120), then uiRootPos is added.
		return outPos + data.uiRootPos;
	}

	/// <summary>
	/// 获取屏幕位置
	/// </summary>
	/// <param name="tarPivot">目标锚点</param>
	Vector3 GetPivotPosOfScreen(UIWidget.Pivot tarPivot)
	{
		Vector3 outPos = Vector3.zero;

		float halfH = ResolutionHelper.UIHeight / 2;
		// The horizontal extent is a fixed 568, while the vertical extent follows
		// ResolutionHelper.UIHeight.
		float halfWidth = 568;

		switch (tarPivot)
		{
			case UIWidget.Pivot.Top:        //上边中心
				outPos = new Vector3(0, halfH, 0);
				break;
			case UIWidget.Pivot.TopLeft:	//左上角
				outPos = new Vector3(-halfWidth, halfH, 0);
				break;
			case UIWidget.Pivot.TopRight:	//右上角
				outPos = new Vector3(halfWidth, halfH, 0);
				break;
			case UIWidget.Pivot.Center:		//中心 
				outPos = Vector3.zero;
				break;
			case UIWidget.Pivot.Bottom:		//底部中心
				outPos = new Vector3(0, -halfH, 0);
				break;
			case UIWidget.Pivot.BottomLeft: // 左下角
				outPos = new Vector3(-halfWidth, -halfH, 0);
				break;
			case UIWidget.Pivot.BottomRight:// 右下角
				outPos = new Vector3(halfWidth, -halfH, 0);
				break;
			case UIWidget.Pivot.Left:		// 左边
				outPos = new Vector3(-halfWidth, 0, 0);
				break;
			case UIWidget.Pivot.Right:		// 右边
				outPos = new Vector3(halfWidth, 0, 0);
				break;
		}
		return outPos;
	}
	/// <summary>
	/// 获取长宽偏移
	/// </summary>
	/// <param name="localPos"></param>
	/// <param name="w"></param>
	/// <param name="h"></param>
	/// <param name="tarPivot"></param>
	/// <returns></returns>
	Vector3 GetPivotLocalPos(Vector3 localPos, float w, float h, UIWidget.Pivot tarPivot)
	{
		// The offsets treat the result as the box's bottom-left corner. Right and top anchors
		// subtract the full width or height so the box lies inside that edge; centred anchors
		// subtract half.
		Vector3 outPos = localPos;

		switch (tarPivot)
		{
			case UIWidget.Pivot.Top:		//上边中心
				outPos.x -= (w * 0.5f);
				outPos.y -= h;
				break;
			case UIWidget.Pivot.TopLeft:	//左上角
				outPos.y -= h;
				break;
			case UIWidget.Pivot.TopRight:	//右上角
				outPos.x -= w;
				outPos.y -= h;
				break;
			case UIWidget.Pivot.Center:		//中心 
				outPos.x -= (w * 0.5f);
				outPos.y -= (h * 0.5f);
				break;
			case UIWidget.Pivot.Bottom:		//底部中心
				outPos.x -= (w * 0.5f);
				break;
			case UIWidget.Pivot.BottomLeft: // 左下角
				break;
			case UIWidget.Pivot.BottomRight:// 右下角
				outPos.x -= w;
				break;
			case UIWidget.Pivot.Left:		// 左边
				outPos.y -= (h * 0.5f);
				break;
			case UIWidget.Pivot.Right:		// 右边
				outPos.x -= w;
				outPos.y -= (h * 0.5f);
				break;
		}

		return outPos;
	}
	#endregion
}
