/*
 * Failure screen shown after a lost battle, on the FrontAlert layer. When its container widget is
 * assembled, the container gets a BattleFailureItem prefab. OnOpen picks two different reminder
 * types at random, builds a BattleFailureData with localized text for each from failureRemindMap,
 * and hands the list to the container. BackToMainMenu closes the screen, saves the battle type and
 * plot id, and clears the battle. It then waits for the main state machine to leave the
 * menu-loading state before asking BattleResultModule to route back to a menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BattleFailureUI : AStein2DUIBase
{
	/**界面子组件*/
	public class ComponentName{
        public const string BattleResultFailureItem = "battle_result_failure_item";
	}

    public enum BattleFailureRemindType
    {
        Hero,
        Skill,
    }

    public class BattleFailureData
    {
        public string spriteName;
        public string title;
        public string desc;
    }

    /// <summary>
    /// Each value has the form "titleId,descId,spriteName": the first two fields are parsed as
    /// integers and looked up as localized strings, and the third is used as the sprite name.
    /// </summary>
    public static Dictionary<BattleFailureRemindType, string> failureRemindMap;
    static BattleFailureUI()
    {
        failureRemindMap = new Dictionary<BattleFailureRemindType, string>
        {
            {BattleFailureRemindType.Hero, "12001,12003,mission_failed_hero"},
            {BattleFailureRemindType.Skill, "12000,12002,mission_failed_skill"}
        };
    }

    private SUIFactoryContainer _container;
    BattleType _tempBattleType;
    int _tempPlotId;

    private BattleResultModule Module
    {
        get
        {
            return (BattleResultModule)this._module;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.FrontAlert;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10;
        }
    }

    protected override void ManualAssembleUI ()
    {
        
    }

    public override void OnAutoWidgetAssebled (DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled (widgetType, widget);
	    switch (widgetType)
	    {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cw = (SUIContainerWidget)widget;
                this._container = cw.container;
	            _container.SetPrefab(SteinGeneralUtils.EnsureComponent<BattleFailureItem>(LoadGameObject(ComponentName.BattleResultFailureItem)));
                break;
	    }
    }

	protected override void InitUI ()
    {
		
	}

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        var data = this.GetFailureData();
        this._container.SetContents(data.ToArray());
    }

    List<BattleFailureData> GetFailureData()
    {
        // Random.Range with ints excludes its upper bound, so indices run from 0 to the enum count
        // minus one. The do-while redraws until the second index differs from the first, so with
        // the two current types the result is both reminders in random order.
        var maxIndex = Enum.GetValues(typeof(BattleFailureRemindType)).Length;
        var seedArr = new int[2];
        var index = Random.Range(0, maxIndex);
        seedArr[0] = index;
        do
        {
            seedArr[1] = Random.Range(0, maxIndex);
        } while (seedArr[1] == index);

        var data = this.GetFailureData(seedArr);
        return data;
    }

    List<BattleFailureData> GetFailureData(int[] seedArr)
    {
        var data = new List<BattleFailureData>();
        foreach (var seed in seedArr)
        {
            // The seed is cast straight to the enum, so it must be a defined value that also has
            // an entry in failureRemindMap.
            var type = (BattleFailureRemindType)seed;
            var failureRemindConfig = failureRemindMap[type];
            var arr = SteinGeneralUtils.SpliteString(failureRemindConfig, ',');
            var d = new BattleFailureData();
            d.title = ManualLangCommon.GetString(int.Parse(arr[0]));
            d.desc = ManualLangCommon.GetString(int.Parse(arr[1]));
            d.spriteName = arr[2];
            data.Add(d);
        }
        return data;
    }

    protected void BackToMainMenu()
    {
        this.Close(null);
        // Battle type and plot id are read before ClearBattle is called and are kept in fields for
        // StateChangeDele.
        this._tempBattleType = GameBattleManager.GetInstance().CurBattle.battleType;
        this._tempPlotId = GameChapterManager.GetInstance().currentPlotId;
        GameBattleManager.GetInstance().ClearBattle();
        // Removing the handler before adding it keeps at most one subscription if this method runs
        // more than once.
        SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= this.StateChangeDele;
        SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent += this.StateChangeDele;
    }
    public void StateChangeDele(SState<SteinGameCore> oldState, SState<SteinGameCore> newState, SteinGameCore stateOwer)
    {
        // Acts once, on the transition out of the menu-loading state: it unsubscribes itself, then
        // routes back using the saved battle type and plot id.
        if (oldState is SClientStateFunctionMenuLoading)
        {
            SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= this.StateChangeDele;
            this.Module.BackToMenu(this._tempBattleType, this._tempPlotId);
        }
    }
}
