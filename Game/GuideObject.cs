/*
 * Runs one guide: it holds the guide's data, the ordered list of its resolved steps, and the
 * single step currently on screen, and it drives that step from incoming guide events. Setup must
 * run before any event handling, because it fills the checker arrays and the step list. For each
 * event, HandleGuideEvent either completes the current step or looks up the first other step whose
 * trigger checkers pass. It then opens that step through ExecuteStep, which shows the matching
 * Guide module view, and closes steps through CloseCurStep. When a step marked as the guide's end
 * completes, OnGuideComplete is raised and a story footprint may be recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideObject
{
	/// <summary>
	/// The step now shown, or null when none is. Only ExecuteStep sets it and only CloseCurStep
	/// clears it.
	/// </summary>
	protected GuideStepData _curStep;

	protected GuideData _data;

	protected List<GuideStepData> _stepList = new List<GuideStepData>();

	/// <summary>
	/// Set to -1 while idle and to 0 by StartGuide. It is incremented only for story guides, when a
	/// step completes without ending the guide.
	/// </summary>
	public int _curStepIndex = -1;

	/// <summary>
	/// Every checker must pass for the guide to be allowed; an empty array allows it.
	/// </summary>
	public AGuideEventChecker[] isCanGuideCheckers;

	/// <summary>
	/// Every non-null checker must pass; an empty array never triggers the guide.
	/// </summary>
	public AGuideEventChecker[] triggerCheckers;

	public event OneGuideDele OnGuideComplete;

	public int Id
	{
		get
		{
			return (_data != null) ? _data.id : 0;
		}
	}

	public GuideData Data
	{
		get
		{
			return _data;
		}
	}

	public bool IsStoryGuide
	{
		get
		{
			// Unlike Id, this reads _data without a null test, so Setup must have run first.
			return _data.dataType == AGuideDataBase.GuideDataType.StoryGuide;
		}
	}

	public int CurStepIndex
	{
		get
		{
			return _curStepIndex;
		}
	}

	public virtual void Startup()
	{
		_curStepIndex = -1;
	}

	public void Terminate()
	{
		_curStepIndex = -1;
	}

	/// <summary>
	/// Steps are appended in the order of guideData.steps and each is stamped with this guide's id.
	/// That order matters because HandleGuideEvent takes the first matching step.
	/// </summary>
	public void Setup(GuideData guideData)
	{
		_data = guideData;
		isCanGuideCheckers = guideData.IsCanGuide.ToArray();
		triggerCheckers = guideData.triggerCheckers.ToArray();
		int[] steps = guideData.steps;
		foreach (int stepId in steps)
		{
			GuideStepData guideStepData = GuideStepDataForm.GetInstance().GetGuideStepData(stepId);
			guideStepData.MainGuideId = guideData.id;
			_stepList.Add(guideStepData);
		}
	}

	public void Release()
	{
		_stepList.Clear();
		_stepList = null;
		_curStepIndex = -1;
	}

	/// <summary>
	/// After the index is reset to 0, the triggering event is handed on at once, so a step whose
	/// checkers already pass opens in the same call.
	/// </summary>
	public virtual void StartGuide(GuideEventType type, AGuideEventData param, bool closeOldStep)
	{
		if (closeOldStep)
		{
			CloseCurStep();
		}
		_curStepIndex = 0;
		HandleGuideEvent(type, param);
	}

	/// <summary>
	/// Uses &amp;= instead of returning early, so every checker runs even after one fails. For
	/// example, results true, false, true give false.
	/// </summary>
	public bool DoIsCanGuideCheck(GuideEventType eventType, AGuideEventData param)
	{
		if (isCanGuideCheckers.Length == 0)
		{
			return true;
		}
		bool flag = true;
		AGuideEventChecker[] array = isCanGuideCheckers;
		foreach (AGuideEventChecker aGuideEventChecker in array)
		{
			flag &= aGuideEventChecker.DoCheck(eventType, param);
		}
		return flag;
	}

	/// <summary>
	/// Null entries are skipped, so an array holding only nulls returns true.
	/// </summary>
	public bool DoTriggerCheck(GuideEventType eventType, AGuideEventData param)
	{
		if (triggerCheckers.Length == 0)
		{
			return false;
		}
		bool flag = true;
		AGuideEventChecker[] array = triggerCheckers;
		foreach (AGuideEventChecker aGuideEventChecker in array)
		{
			if (aGuideEventChecker != null)
			{
				flag &= aGuideEventChecker.DoCheck(eventType, param);
			}
		}
		return flag;
	}

	/// <summary>
	/// Returns true when the current step completes without ending the guide, or when a new step
	/// opens. An OnCloseCurStep event only closes the current step.
	/// </summary>
	public bool HandleGuideEvent(GuideEventType type, AGuideEventData param)
	{
		if (type == GuideEventType.OnCloseCurStep)
		{
			CloseCurStep();
			return false;
		}
		int oldStepId = -1;
		if (_curStep != null)
		{
			oldStepId = _curStep.id;
			bool flag = _curStep.DoTriggerCompleteCheck(type, param);
			if (flag)
			{
				GuideStepData curStep = _curStep;
				// An end step finishes the whole guide: OnComplete closes the step and notifies
				// listeners, and the step's end action runs after that.
				if (_curStep.isGuideEnd)
				{
					OnComplete();
					HandleGuideStoryComplete(Data);
					curStep.DoEndAction();
					curStep = null;
					return false;
				}
				CloseCurStep();
				if (IsStoryGuide)
				{
					_curStepIndex++;
				}
				curStep.DoEndAction();
				curStep = null;
				return true;
			}
			// If the current step has not completed, only these four event types may replace it
			// with another step. Any other event leaves it on screen.
			if (type != GuideEventType.OnUIOpenComplete && type != GuideEventType.OnUIOpen && type != GuideEventType.EnterFunctionMenu && type != GuideEventType.NextStepStory)
			{
				return false;
			}
		}
		// The old step's id is excluded so the same event cannot reopen the step that just
		// finished or is still active.
		GuideStepData guideStepData = _stepList.Find((GuideStepData X) => X.id != oldStepId && X.DoTriggerCheck(type, param));
		if (guideStepData != null)
		{
			CloseCurStep();
			// A NextStepStory event opens only FigureTextB steps. Any other match still closes the
			// current step, so nothing is left shown.
			if (type == GuideEventType.NextStepStory && guideStepData.guideUIType != GuideStepData.GuideUIType.FigureTextB)
			{
				return false;
			}
			ExecuteStep(guideStepData, param);
			return true;
		}
		return false;
	}

	public void OnComplete()
	{
		CloseCurStep();
		_curStepIndex = -1;
		if (this.OnGuideComplete != null)
		{
			this.OnGuideComplete(0, this);
		}
	}

	/// <summary>
	/// Event data is attached before the step becomes current, so the view opened here and DoAction
	/// both see it. View indices 0, 1 and 2 follow the step's UI type.
	/// </summary>
	protected void ExecuteStep(GuideStepData step, AGuideEventData param)
	{
		SetUpGuideEventData(step, param);
		_curStep = step;
		_curStep.OnTrigger();
		HandleGuideStepFootprint(_curStep);
		switch (_curStep.guideUIType)
		{
		case GuideStepData.GuideUIType.HavePointer:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Guide, 0, _curStep, null));
			break;
		case GuideStepData.GuideUIType.FigureTextA:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Guide, 1, _curStep, null));
			break;
		case GuideStepData.GuideUIType.FigureTextB:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Guide, 2, _curStep, null));
			break;
		}
		if (_curStep != null)
		{
			_curStep.DoAction();
		}
	}

	/// <summary>
	/// The close command reads _curStep, so it has to run while _curStep is still set. CloseCurStep
	/// clears it only afterwards.
	/// </summary>
	protected void CloseStep(GuideStepData step)
	{
		step.OnComplete();
		switch (_curStep.guideUIType)
		{
		case GuideStepData.GuideUIType.HavePointer:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Guide, 0, _curStep, null));
			break;
		case GuideStepData.GuideUIType.FigureTextA:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Guide, 1, _curStep, null));
			break;
		case GuideStepData.GuideUIType.FigureTextB:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Guide, 2, _curStep, null));
			break;
		}
	}

	public void CloseCurStep()
	{
		if (_curStep != null)
		{
			CloseStep(_curStep);
			_curStep = null;
		}
	}

	public void OnCloseUI(ASteinUIBase oldUI)
	{
		if (_curStep != null && _curStep.IsBindUI(oldUI))
		{
			CloseCurStep();
		}
	}

	/// <summary>
	/// When another UI opens, the step closes unless that UI is bound to it. One exception: a step
	/// with menuFlag 3 ignores a 2D UI whose ownerLayer is below 2.
	/// </summary>
	public void HandlerOpenUIEvt(ASteinUIBase newUI)
	{
		if (_curStep != null)
		{
			if (newUI is AStein2DUIBase)
			{
				AStein2DUIBase aStein2DUIBase = newUI as AStein2DUIBase;
				if (aStein2DUIBase != null && _curStep.menuFlag == 3 && (int)aStein2DUIBase.ownerLayer < 2)
				{
					return;
				}
			}
			if (!_curStep.IsBindUI(newUI))
			{
				CloseCurStep();
			}
		}
	}

	/// <summary>
	/// For menuFlag 1, or for an enter-menu event, the step gets a copy of the shared
	/// GuideSystem.EnterMenuData. The copy's flag is set to the step's menuFlag, which picks the
	/// event source. Otherwise the incoming event is stored as it is.
	/// </summary>
	private void SetUpGuideEventData(GuideStepData step, AGuideEventData param)
	{
		if (step.menuFlag == 1 || param is EnterFunctionMenuGuideEventData)
		{
			EnterFunctionMenuGuideEventData enterMenuData = GuideSystem.EnterMenuData;
			step.guideEvent = enterMenuData.Copy(step.menuFlag);
		}
		else
		{
			step.guideEvent = param;
		}
	}

	/// <summary>
	/// Only GuideStep-type steps with ids 1068 to 1083 record a footprint; any other id records
	/// nothing.
	/// </summary>
	private void HandleGuideStepFootprint(GuideStepData guideData)
	{
		if (guideData.dataType == AGuideDataBase.GuideDataType.GuideStep)
		{
			switch (guideData.id)
			{
			case 1068:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story1Step1Open);
				break;
			case 1069:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story1Step2Open);
				break;
			case 1070:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story2Step1Open);
				break;
			case 1071:
				UserFootprintHelper.SetFootprint(UserFootprintType.ManualSkillGuide1);
				break;
			case 1072:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story3Step1Open);
				break;
			case 1073:
				UserFootprintHelper.SetFootprint(UserFootprintType.ManualSkillGuide2);
				break;
			case 1074:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story5Step1Open);
				break;
			case 1075:
				UserFootprintHelper.SetFootprint(UserFootprintType.ManualSkillGuide4);
				break;
			case 1076:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story4Step1Open);
				break;
			case 1077:
				UserFootprintHelper.SetFootprint(UserFootprintType.ManualSkillGuide3);
				break;
			case 1078:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story6Step1Open);
				break;
			case 1079:
				UserFootprintHelper.SetFootprint(UserFootprintType.ManualSkillGuide5);
				break;
			case 1080:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story7Step1Open);
				break;
			case 1081:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story7Step2Open);
				break;
			case 1082:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story8Step1Open);
				break;
			case 1083:
				UserFootprintHelper.SetFootprint(UserFootprintType.Story8Step2Open);
				break;
			}
		}
	}

	/// <summary>
	/// Only story guides with ids 50 to 57 record a completion footprint.
	/// </summary>
	private void HandleGuideStoryComplete(GuideData guideData)
	{
		if (guideData.dataType != AGuideDataBase.GuideDataType.StoryGuide)
		{
			return;
		}
		switch (guideData.id)
		{
		case 50:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story1Complete);
			break;
		case 51:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story2Complete);
			break;
		case 52:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story3Complete);
			break;
		case 53:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story5Complete);
			break;
		case 54:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story4Complete);
			break;
		case 55:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story6Complete);
			break;
		case 56:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story7Complete);
			break;
		case 57:
			UserFootprintHelper.SetFootprint(UserFootprintType.Story8Complete);
			break;
		}
	}
}
