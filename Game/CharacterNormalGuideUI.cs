/*
 * Shows a guide step made of a character sprite with a speech bubble and an optional pointer that
 * tracks a target widget. OnOpen first runs InItPointerView. That method finds the target on the
 * step's event source, configures GuideCam, highlights the target by moving it to another layer
 * and builds a pointer updater chosen by the source type. OnUpdate then moves the pointer every
 * frame. The text box is anchored to the screen like the story dialogue, and the bubble grows to
 * fit the printed text. OnClose restores the highlighted object's layer and resets GuideCam.
 */
using UnityEngine;

public class CharacterNormalGuideUI : AStein2DUIBase
{
	#region Members

	// 引导文字UI

	UISprite guideBg;

	UISprite guideCharacter;

    UISprite bobble;

	// 指针
	UISprite guidePointer;

	GameObject pointer;

	GameObject pointerPanel;

	/// <summary>
	/// Found by searching the parents of the guidefocuse object, so it can be null; InItPointerView
	/// checks it before use.
	/// </summary>
	GuideMaskPanel maskPanel;

	UISprite guideHand;

	UILabel guideText;

	int _maxHeight;
	int _maxWidth;

    GuideStepData _guideStepData;

	ASteinUIWidgetBase pointerTargetWidget;
	
	protected Vector3 mSize = Vector3.zero;//自动高度后,真正的控件大小 
    
    /// <summary>
    /// The bubble width is fixed at 370; its height is the printed text height plus 104, and never
    /// less than 128.
    /// </summary>
    private float FixW_Bubble = 370;//气泡固定宽度
    private float MinH_Bubble = 128;//气泡的最小高度
    private float Height_Offer = 104;//尺寸修正      

	/// <summary>
	/// 引导指针的位置更新，将分UI和2DUI
	/// </summary>
	PointerPosUpdaterBase _pointerUpdater;

	/// <summary>
	/// Layer the focused object had before it was moved to layer 13; SetFocuseWidget restores it.
	/// </summary>
	int _orgLayer;

	GameObject _focuseGameObject;
	#endregion

	#region Override Methods

	protected override void ManualAssembleUI()
	{
		pointer = GetGameObjectInChildren("pointer", null);
		pointerPanel = GetGameObjectInChildren("guidefocuse",null);
		maskPanel = NGUITools.FindInParents<GuideMaskPanel>(pointerPanel.gameObject);
	}

	protected override void InitUI()
	{
	}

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
			case DynamicUIControlData.WidgetType.Sprite:
				SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
				switch (spriteWidget.sprite.name)
				{
					case "guide_bg":
						guideBg = spriteWidget.sprite;
						break;
					case "guide_character":
						guideCharacter = spriteWidget.sprite;
						break;
					case "guide_pointer":
						guidePointer = spriteWidget.sprite;
						break;
					case "guide_bubble":    //Ui修改
						bobble = spriteWidget.sprite;
						break;
				}
				break;
			case DynamicUIControlData.WidgetType.Lable:
				SUILableWidget lableWid = widget as SUILableWidget;
				switch (lableWid.lable.name)
				{
					case "guide_text":
						guideText = lableWid.lable;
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

		if (param == null)
		{
			return;
		}

		if (_guideStepData.needPoitner)
		{
			InItPointerView(_guideStepData);
		}

		// After InItPointerView, the pointer's final visibility is set from needPoitner alone.
		NGUITools.SetActive(pointer, _guideStepData.needPoitner);

		// Box height is the taller of the background and character sprites; the width comes from
		// the background only.
		_maxHeight = Mathf.Max(guideBg.height, guideCharacter.height);
		_maxWidth = guideBg.width;

		if (_guideStepData.needAlert)
		{
			UpdateCharacterText(_guideStepData);
		}

        NGUITools.SetActive(guideBg.gameObject, _guideStepData.needAlert);	
	}
	
	/// <summary>
	/// 关闭回调
	/// </summary>
	public override void OnClose(object param)
	{
		// Focus is cleared first so the highlighted object gets its layer back, then GuideCam
		// drops the 3D camera and the mask, with black alpha.
		SetFocuseWidget(null);
		SynGuideCam(false, true);
		base.OnClose(param);
	}

	#endregion

	#region UI Logic

	protected void UpdateCharacterText(GuideStepData data)
	{
		guideBg.transform.localPosition = GetBgPos(data);

        UIWidget.Pivot tarPivot = (UIWidget.Pivot)data.anchor;
		// Right-side anchors mirror the character and the text with a 180° Y rotation and move the
		// character to the box's right edge. Text x is 370 - 35 = 335 here, against 35 on the
		// left.
		if (tarPivot == UIWidget.Pivot.Right || tarPivot == UIWidget.Pivot.BottomRight || tarPivot == UIWidget.Pivot.TopRight)
		{
			guideCharacter.transform.localRotation = Quaternion.Euler(0, 180, 0);
			guideCharacter.transform.localPosition = new Vector3(_maxWidth, 0, 0);

			guideText.transform.localRotation = Quaternion.Euler(0, 180, 0);
            guideText.transform.localPosition = new Vector3(FixW_Bubble - 35f, 66, 0);
            guideText.pivot = UIWidget.Pivot.BottomLeft;
		}
		else
		{
			guideCharacter.transform.localRotation = Quaternion.identity;
			guideCharacter.transform.localPosition = new Vector3(0, 0, 0);
			guideText.transform.localRotation = Quaternion.identity;
            guideText.transform.localPosition = new Vector3(35f, 66, 0);
            guideText.pivot = UIWidget.Pivot.BottomLeft;
		}

		guideText.text = data.guideText;
        mSize = guideText.printedSize;
        float newHeigh = mSize.y + Height_Offer;
        // A Clamp whose max equals the value acts only as a lower bound. A printed height of 60
        // gives 164; a printed height of 10 gives 114, which becomes 128.
        bobble.height = (int)Mathf.Clamp(newHeigh, MinH_Bubble,  newHeigh);
        bobble.width = (int)FixW_Bubble;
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
		float halfWidth = 568;

		switch (tarPivot)
		{
			case UIWidget.Pivot.Top:		//上边中心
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
	/// 获取长宽度偏移量
	/// </summary>
	/// <param name="localPos"></param>
	/// <param name="w"></param>
	/// <param name="h"></param>
	/// <param name="tarPivot"></param>
	/// <returns></returns>
	Vector3 GetPivotLocalPos(Vector3 localPos, float w, float h, UIWidget.Pivot tarPivot)
	{
		// Worked example for Right with a 600x200 box: the anchor (568,0) becomes (-32,-100), so
		// the box's right edge meets the screen edge.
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

	#region Pointer Logic

	protected void InItPointerView(GuideStepData data)
	{
		if (maskPanel != null)
		{
			// Any mask left by an earlier step is switched off before the new target is checked.
			maskPanel.SetMaskEnable(false, true);
		}

		NGUITools.SetActive(pointer, false);

		// Without an event source, nothing else changes: no camera sync, no focus change and no
		// new updater.
		if (data.guideEvent == null || data.guideEvent.EventSource == null)
			return;

		pointerTargetWidget = data.guideEvent.EventSource.FindWidget(data.guidePointerWidgetType, data.guidePointerWidgetName);
		// The 3D camera and the focus highlight need menuFlag 1, useMask and a found target;
		// otherwise GuideCam is switched off and focus is cleared.
		bool use3dCamAndMask = data.menuFlag == 1 && data.useMask && pointerTargetWidget != null;
		SynGuideCam(use3dCamAndMask, data.isBalckMask);

		SetFocuseWidget(use3dCamAndMask ? pointerTargetWidget.gameObject : null);

		if (pointerTargetWidget == null)
		{
			NGUITools.SetActive(pointer, false);
			// Logs the widget name and source so a missing target can be traced; no new updater is
			// made.
			Debug.Log( "FindWidget [" + data.guidePointerWidgetName + "] from [" + data.guideEvent.EventSource + "] " );
			return;
		}

		NGUITools.SetActive(pointer, true);

		// Sources that are 2D UIs or UI items get the UI-camera updater; anything else is treated
		// as a scene object and uses the scene desktop camera.
		if(data.guideEvent.EventSource is ASteinUIBase || data.guideEvent.EventSource is ASUIItemBase)
		{
			_pointerUpdater = new UIPointerUpdater(); 
		}
		else
		{
			_pointerUpdater = new SceneUIPointerUpdater(); 
		}

		_pointerUpdater.OffereSet = data.pointerOfferset;
		// The updater's own cut-out mask is on only when the 3D camera mask is off, so the two
		// never show together.
		_pointerUpdater.UseMask = data.useMask && !use3dCamAndMask;
        _pointerUpdater.IsBalckMask = data.isBalckMask;
		// Setup reads UseMask and IsBalckMask, so they must be assigned before it is called.
		_pointerUpdater.Setup(pointer.transform, guidePointer , pointerTargetWidget);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (_pointerUpdater != null)
		{
			// Moves the pointer every frame so it follows a target that moves.
			_pointerUpdater.UpdatePos();
		}
	}

	/// <summary>
	/// 设置所选的对象为高亮
	/// </summary>
	/// <param name="focuseGo"></param>
	void SetFocuseWidget(GameObject focuseGo)
	{
		// Only one object is focused at a time. The previous one gets its saved layer back and its
		// DragSceneUICamera unmasked before the new one is handled; a null argument only clears.
		if (_focuseGameObject != null)
		{
			NGUITools.SetLayer(_focuseGameObject, _orgLayer);

			DragSceneUICamera drag = _focuseGameObject.GetComponent<DragSceneUICamera>();
			if (drag != null)
			{
				drag.Masked = false;
			}

			_focuseGameObject = null;
		}

        if (focuseGo == null)
        {
            return;
        }
        _orgLayer = focuseGo.layer;
		// NGUITools.SetLayer applies layer 13 to the object and all its children, but only the
		// root's original layer is saved.
		NGUITools.SetLayer(focuseGo, 13);		

		DragSceneUICamera d = focuseGo.GetComponent<DragSceneUICamera>();
		if (d != null)
		{
			d.Masked = true;
		}

		_focuseGameObject = focuseGo;
	}

    private void SynGuideCam(bool use3DCam, bool isBlackMask)
	{
        // One flag drives both the 3D camera and the mask.
        GuideCam.GetInstance().SynCam(use3DCam, use3DCam, isBlackMask);
	}
	#endregion
}
