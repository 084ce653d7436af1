/*
 * Defines the guide configuration data and the event payloads that guide checkers inspect.
 * GuideData holds a level range, the guide-level checkers and its step ids. GuideStepData holds UI
 * layout fields, trigger and complete checkers keyed by event type, and start and end action data
 * passed to GuideSystem. A step triggers only when all of its trigger checkers pass, and it
 * completes when any one complete checker passes. The AGuideEventData subclasses carry the widget
 * owner that raised an event, plus the details for each event kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AGuideDataBase : IClientData
{
	public enum GuideDataType
	{
		Guide = 0,
		GuideStep = 1,
		StoryGuide = 2
	}

	public int id;

	public GuideDataType dataType;

	/// <summary>
	/// Exposes id as the IClientData key.
	/// </summary>
	public int key
	{
		get
		{
			return id;
		}
	}

	protected AGuideDataBase()
	{
	}
}
public class GuideData : AGuideDataBase
{
	public int minLevel;

	public int maxLevel;

	public List<AGuideEventChecker> triggerCheckers;

	public List<AGuideEventChecker> IsCanGuide;

	public int[] steps;

	public GuideData()
	{
	}
}
public class GuideStepData : AGuideDataBase
{
	[Flags]
	public enum GuideUIType
	{
		HavePointer = 0,
		FigureTextA = 1,
		FigureTextB = 2
	}

	public int MainGuideId;

	public GuideUIType guideUIType;

	public bool needAlert;

	public bool useMask;

	public Vector3 uiRootPos = Vector3.zero;

	public Vector3 pointerOfferset = Vector3.zero;

	public float heroRotation;

	public int heroAction;

	public string guideText;

	public bool needPoitner;

	public int menuFlag;

	public DynamicUIControlData.WidgetType guidePointerWidgetType;

	public string guidePointerWidgetName;

	public bool isGuideEnd;

	public int[] isPause;

	/// <summary>
	/// Keyed by event type, so a step has at most one trigger checker per type. IsBindUI also reads
	/// it to find UI bindings.
	/// </summary>
	public Dictionary<GuideEventType, AGuideEventChecker> checkerDic = new Dictionary<GuideEventType, AGuideEventChecker>();

	/// <summary>
	/// Completion needs just one of these to pass.
	/// </summary>
	public Dictionary<GuideEventType, AGuideEventChecker> completeCheckerDic = new Dictionary<GuideEventType, AGuideEventChecker>();

	public AGuideEventData guideEvent;

	public int[] actionData;

	public int[] endActionData;

	public int anchor = 6;

	public bool isBalckMask = true;

	public int[] guideHero;

	/// <summary>
	/// An empty dictionary returns false, so a step without trigger checkers is never opened by an
	/// event. Otherwise all checkers run and are ANDed together.
	/// </summary>
	public bool DoTriggerCheck(GuideEventType eventType, AGuideEventData param)
	{
		if (checkerDic.Count == 0)
		{
			return false;
		}
		bool flag = true;
		foreach (AGuideEventChecker value in checkerDic.Values)
		{
			flag &= value.DoCheck(eventType, param);
		}
		return flag;
	}

	/// <summary>
	/// True when any UIEventChecker or UIIsOpeningChecker targets the same module id and UI index
	/// as the given UI. A null UI gives false.
	/// </summary>
	public bool IsBindUI(ASteinUIBase oldUI)
	{
		if (oldUI == null)
		{
			return false;
		}
		bool result = false;
		foreach (AGuideEventChecker value in checkerDic.Values)
		{
			if (value is UIEventChecker)
			{
				UIEventChecker uIEventChecker = value as UIEventChecker;
				if (uIEventChecker != null && uIEventChecker._targetModule == oldUI.Module.ModuleID && uIEventChecker._targetId == oldUI.UIIndex)
				{
					result = true;
					break;
				}
			}
			if (value is UIIsOpeningChecker)
			{
				UIIsOpeningChecker uIIsOpeningChecker = value as UIIsOpeningChecker;
				if (uIIsOpeningChecker != null && uIIsOpeningChecker._targetModule == oldUI.Module.ModuleID && uIIsOpeningChecker._targetId == oldUI.UIIndex)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// An empty dictionary returns true, so such a step completes on the next event it is handed.
	/// Otherwise the first checker that passes ends the loop.
	/// </summary>
	public bool DoTriggerCompleteCheck(GuideEventType eventType, AGuideEventData param)
	{
		if (completeCheckerDic.Count == 0)
		{
			return true;
		}
		foreach (AGuideEventChecker value in completeCheckerDic.Values)
		{
			if (value.DoCheck(eventType, param))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads only the first element, so a non-null array must have at least one entry.
	/// </summary>
	public bool IsNeedPause
	{
		get
		{
			return isPause != null && isPause[0] == 1;
		}
	}

	/// <summary>
	/// Empty hook; GuideObject calls it when the step closes, and OnTrigger when the step opens.
	/// </summary>
	public void OnComplete()
	{
	}

	public void OnTrigger()
	{
	}

	/// <summary>
	/// Does nothing unless actionData has entries; it passes true to GuideSystem.DoAction.
	/// DoEndAction passes false and checks endActionData instead.
	/// </summary>
	public virtual void DoAction()
	{
		if (actionData == null || actionData.Length < 1)
		{
			return;
		}
		GuideSystem.GetInstance().DoAction(true, this);
	}

	public virtual void DoEndAction()
	{
		if (endActionData == null || endActionData.Length < 1)
		{
			return;
		}
		GuideSystem.GetInstance().DoAction(false, this);
	}

	/// <summary>
	/// guideHero[0] picks the source: 0 is the player's hero manager, 1 the friendly camp and 2 the
	/// enemy camp of the current combat. guideHero[1] is cast to a byte index. For example, {1, 3}
	/// with no combat running finds nothing and falls back to hero 191.
	/// </summary>
	public GameHero GetBindHero()
	{
		int num = guideHero[0];
		byte index2 = (byte)guideHero[1];
		GameHero gameHero = null;
		switch (num)
		{
		case 0:
			gameHero = GameRolePlayer.GetInstance().heroManager.GetHero(index2);
			break;
		case 1:
			if (GameBattleManager.GetInstance().curCombat != null)
			{
				gameHero = GameBattleManager.GetInstance().curCombat.GetHeroByCampAndPosition(CharacterCampType.Friendly, index2);
			}
			break;
		case 2:
			if (GameBattleManager.GetInstance().curCombat != null)
			{
				gameHero = GameBattleManager.GetInstance().curCombat.GetHeroByCampAndPosition(CharacterCampType.Enemy, index2);
			}
			break;
		}
		if (gameHero == null)
		{
			gameHero = GameRolePlayer.GetInstance().heroManager.GetHero(191);
		}
		return gameHero;
	}
}
public abstract class AGuideEventData
{
	protected WidgetOwner _eventSource;

	public virtual WidgetOwner EventSource
	{
		get
		{
			return _eventSource;
		}
	}

	public AGuideEventData(WidgetOwner source)
	{
		_eventSource = source;
	}
}
public class BuildingGuideEventData : AGuideEventData
{
	public string buildingName;

	public BuildingGuideEventData(WidgetOwner eventSource, string building)
		: base(eventSource)
	{
		buildingName = building;
	}
}
public class EnterFunctionMenuGuideEventData : AGuideEventData
{
	public const int MenuFlag_Normal = 0;

	public const int MenuFlag_Building = 1;

	public const int MenuFlag_MenuBtn_Left = 2;

	public const int MenuFlag_MenuBtn_Right = 3;

	private int _menuFlag;

	/// <summary>
	/// The getter returns the raw flag. The setter also switches EventSource: 0 and 3 pick
	/// Sourece2D, 1 picks Sourece3D and 2 picks Sourece_BackToLast. Any other value leaves
	/// EventSource unchanged.
	/// </summary>
	public int Is3Data
	{
		get
		{
			return _menuFlag;
		}
		set
		{
			_menuFlag = value;
			switch (_menuFlag)
			{
			case 0:
			case 3:
				_eventSource = Sourece2D;
				break;
			case 1:
				_eventSource = Sourece3D;
				break;
			case 2:
				_eventSource = Sourece_BackToLast;
				break;
			}
		}
	}

	public WidgetOwner Sourece2D
	{
		get;
		set;
	}

	public WidgetOwner Sourece3D
	{
		get;
		set;
	}

	public WidgetOwner Sourece_BackToLast
	{
		get;
		set;
	}

	public EnterFunctionMenuGuideEventData(WidgetOwner eventSource)
		: base(eventSource)
	{
	}

	/// <summary>
	/// The sources are copied before the flag is set, because the flag setter reads them. Setting
	/// the flag first would leave EventSource null.
	/// </summary>
	public EnterFunctionMenuGuideEventData Copy(int menuFlag)
	{
		EnterFunctionMenuGuideEventData enterFunctionMenuGuideEventData = new EnterFunctionMenuGuideEventData(null);
		enterFunctionMenuGuideEventData.Sourece2D = Sourece2D;
		enterFunctionMenuGuideEventData.Sourece3D = Sourece3D;
		enterFunctionMenuGuideEventData.Sourece_BackToLast = Sourece_BackToLast;
		enterFunctionMenuGuideEventData.Is3Data = menuFlag;
		return enterFunctionMenuGuideEventData;
	}

	/// <summary>
	/// Resets the flag and the three sources but leaves the current EventSource as it is.
	/// </summary>
	public void Clear()
	{
		_menuFlag = 0;
		Sourece2D = null;
		Sourece3D = null;
		Sourece_BackToLast = null;
	}
}
public class UIGuideEventData : AGuideEventData
{
	public SteinModuleId uiModule;

	public int targetId;

	public UIGuideEventData(WidgetOwner eventSource, SteinModuleId uiModule, int uiIndex = 0)
		: base(eventSource)
	{
		this.uiModule = uiModule;
		targetId = uiIndex;
	}
}
public class WidgetGuideEventData : AGuideEventData
{
	public DynamicUIControlData.WidgetType widgetType;

	public string widgetName;

	public WidgetGuideEventData(WidgetOwner eventSource, DynamicUIControlData.WidgetType widgetType, string widgetName)
		: base(eventSource)
	{
		this.widgetType = widgetType;
		this.widgetName = widgetName;
	}
}
public class GameFunctionStateChangeGuideEventData : AGuideEventData
{
	public GameFunctionType functionType;

	public GameFunctionState functionState;

	public GameFunctionStateChangeGuideEventData(WidgetOwner eventSource, GameFunctionType functionType, GameFunctionState functionState)
		: base(eventSource)
	{
		this.functionType = functionType;
		this.functionState = functionState;
	}
}
/// <summary>
/// The single-int constructor wraps its value in a one-element array, so Data is always an array.
/// The array constructor stores the caller's reference.
/// </summary>
public class SwitchGuideData : AGuideEventData
{
	public int TriggerType;

	public int[] Data;

	public SwitchGuideData(WidgetOwner eventSource, int triggerType, int data)
		: base(eventSource)
	{
		TriggerType = triggerType;
		Data = new int[1] { data };
	}

	public SwitchGuideData(WidgetOwner eventSource, int triggerType, int[] data)
		: base(eventSource)
	{
		TriggerType = triggerType;
		Data = data;
	}
}
