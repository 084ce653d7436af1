/*
 * Pauses a fight while this screen is up and offers resume, mute and exit. Opening sends the fight
 * module a Pause command, pauses combat audio and sets Time.timeScale to 0. OnResume sends the
 * same command again and undoes the other two. While the screen shows, the guide displayer and
 * mask are hidden, and the mask's earlier state comes back when the screen hides or closes. OnExit
 * ends the battle, then waits for a state change to pass the saved battle data to the combat
 * result module.
 */
using UnityEngine;

public class FightPauseUI : AStein2DUIBase
{
	private UIToggle _voiceState;
	private float normalVolume;
	/// <summary>
	/// Mask state saved when the guide is hidden, so showing it again restores it rather than
	/// forcing it on.
	/// </summary>
	private bool _isActiveOfMask;

	private BattleTempData battleTempData;

	private FightModule Module
	{
		get { return _module as FightModule; }
	}

	public override SteinUILayer ownerLayer { get { return SteinUILayer.Main; } }
	public override float Thickness { get { return 10f; } }

	protected override void ManualAssembleUI()
	{
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
			case DynamicUIControlData.WidgetType.Toggle:
				SUIToggleWidget toggle = widget as SUIToggleWidget;
				// The Toggle widget becomes the voice toggle used by InitUI and OnVoice.
				_voiceState = toggle.toggle;
				break;
		}
	}

	protected override void InitUI()
	{
		normalVolume = AudioManager.GetInstance().UISoundVolume;
		// The toggle starts on; OnVoice flips it and mutes when it turns off.
		_voiceState.value = true;
	}

	public override void OnOpen(object param)
	{
		base.OnOpen(param);
		Module.ExecuteCommand(new CustomModuleCommand(SteinModuleId.Fight, FightModule.FightCustomCommandId.Pause, null));
		CombatAudioManager.GetInstance().Pause = true;
		Time.timeScale = 0;
	}

	public override void OnClose(object param)
	{
		SwitchGuideCamera(true);
	}

	public override void OnOpenComplete(object param)
	{
		base.OnOpenComplete(param);
		SwitchGuideCamera(false);
	}

	public override void OnUIStackShow()
	{
		base.OnUIStackShow();
		SwitchGuideCamera(false);
	}

	public override void OnUIStackHide()
	{
		base.OnUIStackHide();
		SwitchGuideCamera(true);
	}

	private void SwitchGuideCamera(bool isOpenCamera)
	{
		// With no current guide nothing changes, and the saved mask state is kept.
		if (GuideSystem.GetInstance().CurGuide == null)
			return;
		UI2DDisplayer guideDisplayer = SteinGUIManager.GetInstance().GetUIDisplayer(SteinUIType.Guide);
		NGUITools.SetActive(guideDisplayer.gameObject, isOpenCamera);
		if (!isOpenCamera)
		{
			_isActiveOfMask = NGUITools.GetActive(GuideCam.GetInstance().Mask);
			NGUITools.SetActive(GuideCam.GetInstance().Mask, false);
		}
		else
			NGUITools.SetActive(GuideCam.GetInstance().Mask, _isActiveOfMask);
	}

	public void OnResume()
	{
		Time.timeScale = 1;
		CombatAudioManager.GetInstance().Pause = false;
		Module.ExecuteCommand(new CustomModuleCommand(SteinModuleId.Fight, FightModule.FightCustomCommandId.Pause, null));
		Close(null);
	}

	public void OnVoice()
	{
		_voiceState.value = !_voiceState.value;
		if (_voiceState.value)
			AudioManager.GetInstance().Mute = false;
		else
			AudioManager.GetInstance().Mute = true;
	}

	public void OnExit()
	{
		// Exit does not go through OnResume, so the time scale is restored here.
		Time.timeScale = 1;
		Close(null);
		Module.CloseUI(0, null);	// FightUI
		Module.CloseUI(2, null);	// BossFightUI
		battleTempData = new BattleTempData();
		battleTempData.battleType = GameBattleManager.GetInstance().CurBattle.battleType;
		PVEBattle pve = GameBattleManager.GetInstance().CurBattle as PVEBattle;
		// Non-PVE battles report plot type 0 and plot id -1.
		byte plotType = pve == null ? (byte)0 : pve.BattlePlot.plotType;
		int plotId = pve == null ? -1 : pve.BattlePlot.plotId;
		battleTempData.plotId = plotId;
		GameChapterManager.GetInstance().OnFightOver(false, plotType, plotId, false, false);
		GameBattleManager.GetInstance().ClearBattle();
		// Removing before adding keeps a repeated exit from subscribing the handler twice.
		SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= StateChangeDele;
		SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent += StateChangeDele;
		GuideSystem.GetInstance().CloseCurGuide();
	}

	public void StateChangeDele(SState<SteinGameCore> oldState, SState<SteinGameCore> newState, SteinGameCore stateOwer)
	{
		// The handler unsubscribes itself, so BackToMenu is sent once, after leaving the function
		// menu loading state.
		if (oldState is SClientStateFunctionMenuLoading)
		{
			SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= StateChangeDele;
			SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.CombatResult, BattleResultModule.BattleResultCmd.BackToMenu, battleTempData));
		}
	}
}
