/*
 * Drives the 3D function menu scene. Once its scene has loaded, it reports menu entry to the guide
 * system, and it reports again whenever a function state update arrives. Each building handler
 * first sends a building-click guide event, then asks GameFunctionManager to run the matching
 * function. The guide event carries a name from GetBuildingGuideEventData, whose strings equal the
 * handler method names. Menu entry is reported only while no popup is open.
 */
using System;
using UnityEngine;

public class FunctionMenuSceneUI : ASceneUI {

	public override int SceneId {
		get { 
			// Fixed scene id; SceneUISceneViewObject passes it to TryLoadSceneRes to load this
			// scene's resource.
			return 5007;
		}
	}


	public override void HandleOnSceneLoadEvent(SceneEventType eventType, float progress) {
		switch (eventType) {
			case SceneEventType.LoadComplete:
			ThrowGuideEnterMenuEvent();
			// Removing before adding keeps at most one subscription from this instance if
			// LoadComplete is raised more than once.
			FunctionStateManager.GetInstance().OnFunctionStateUpdate -= HandleOnFunctionStateUpdate;
			FunctionStateManager.GetInstance().OnFunctionStateUpdate += HandleOnFunctionStateUpdate;
			break;
		}
	}

	private void ThrowGuideEnterMenuEvent() {
		// Only the first scene UI to get here becomes the guide source; later calls leave it as it
		// is.
		if (GuideSystem.EnterMenuData.Sourece3D == null) {
			GuideSystem.EnterMenuData.Sourece3D = this;
		}
		// A popup stack count of zero or less means no popup is open; otherwise the enter-menu
		// event is not sent.
		if (PopupUIStack.GetInstance().Count <= 0) {
			GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.EnterFunctionMenu, GuideSystem.EnterMenuData);
		}
	}

	private void HandleOnFunctionStateUpdate(FunctionStateEvt evt, FunctionState fun) {
		switch (evt) {
			// Every UpdateState event repeats the enter-menu check under the same popup condition.
			case FunctionStateEvt.UpdateState:
			ThrowGuideEnterMenuEvent();
			break;
		}
	}
	
	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget) {
	}
	
	#region widget event handler
	// 公会按钮
	protected void GongHui() {
		// Runs the Guide function without a building-click guide event, unlike most handlers here.
		GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.Guide);
	}
	// 竞技场按钮
	protected void JingJiChang() {
		ThrowGuideEvent(true, GameFunctionType.Arena);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.Arena);
	}
	// 燃烧远征按钮
	protected void RanShaoYuanZhen() {
		ThrowGuideEvent(true, GameFunctionType.BurnningCrusade);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.BurnningCrusade);
	}
	// 商人按钮
	protected void ShangRen() {
		ThrowGuideEvent(true, GameFunctionType.Shop);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.Shop);
	}
	// 时光之序按钮
	protected void ShiGuangZhiXu() {
		ThrowGuideEvent(true, GameFunctionType.TimePortal);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.TimePortal);
	}
	// 英雄试炼按钮
	protected void YingXiongShiLian() {
		ThrowGuideEvent(true, GameFunctionType.HeroTrail);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.HeroTrail);
	}
	// 邮箱按钮
	protected void YouXiang() {
		// Runs the mail function with no building-click guide event.
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.Mail);
	}
	// 战役按钮
	protected void ZhanYi() {
		ThrowGuideEvent(true, GameFunctionType.MainCampaign);
		// The footprint is recorded before the campaign function runs.
		UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenCompagin);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.MainCampaign);
	}
	// 招唤宝箱按钮
	protected void ZhaoHuanBaoXiang() {
		ThrowGuideEvent(true, GameFunctionType.SummonChest);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.SummonChest);
	}
	// 装备附魔按钮
	protected void ZhuangBeiFuMo() {
		ThrowGuideEvent(true, GameFunctionType.EquipEnhance);
		bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.EquipEnhance);
	}

    //地精商人按钮
    protected void DiJingShangRen()
    {
        ThrowGuideEvent(true, GameFunctionType.GoblinShop);
        bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.GoblinShop);
    }

    //神秘商店
    protected void ShenMiShangDi()
    {
        ThrowGuideEvent(true, GameFunctionType.BlackMarket);
        bool ok = GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.BlackMarket);
    }


    #endregion
    #region GuideSystem
	/// <summary>
	/// Maps a function type to the name sent with the guide event. Types without a case, such as
	/// Guide, get an empty name. Example: Arena gives "JingJiChang", the name of the arena handler
	/// method.
	/// </summary>
	private BuildingGuideEventData GetBuildingGuideEventData(GameFunctionType type) {
		string name = string.Empty;
		switch(type) {
			case GameFunctionType.Arena:
			name = "JingJiChang";
			break;
			case GameFunctionType.BurnningCrusade:
			name = "RanShaoYuanZhen";
			break;
			case GameFunctionType.Shop:
			name = "ShangRen";
			break;
			case GameFunctionType.TimePortal:
			name = "ShiGuangZhiXu";
			break;
			case GameFunctionType.HeroTrail:
			name = "YingXiongShiLian";
			break;
			case GameFunctionType.Mail:
			name = "YouXiang";
			break;
			case GameFunctionType.MainCampaign:
			name = "ZhanYi";
			break;
			case GameFunctionType.SummonChest:
			name = "ZhaoHuanBaoXiang";
			break;
			case GameFunctionType.EquipEnhance:
			name = "ZhuangBeiFuMo";
			break;
            case GameFunctionType.GoblinShop:
            name = "DiJingShangRen";
            break;
            case GameFunctionType.BlackMarket:
            name = "ShenMiShangDi";
            break;

		}
		return new BuildingGuideEventData(this, name);
	}

	private void ThrowGuideEvent(bool clickBuildingOk, GameFunctionType type) {
		// Sends BuildingClick with this scene UI and the building name; every caller does this
		// before running its function.
		GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.BuildingClick, GetBuildingGuideEventData(type));
	}
	#endregion
}
