/*
 * Links one town building to a game function and keeps its on-screen state in step with it. The
 * string Setup picks the function and an optional pending source from the GameObject's name, then
 * passes them to the GameFunction Setup. That overload stores the function and title, subscribes
 * to state changes and applies the current state through UpdateView, then sets up the pending
 * marker. Every Show method goes through the shared _title, so it must be set before any view
 * update. Release removes the two subscriptions and should be called before the object is
 * discarded.
 */
using UnityEngine;

/// <summary>
/// Binds one town building to its GameFunction. It shows, hides or locks the building and its title
/// according to the function state, and shows the pending marker.
/// </summary>
public class SceneUIControl : MonoBehaviour
{
    private ASceneUI _owner;
    /// <summary>
    /// Kept so that Release can unsubscribe and so that the state handler can pass functionType to
    /// GuideSystem.
    /// </summary>
    private GameFunction _controlFunc;
    private SceneUIBuildingTitle _title;
    /// <summary>
    /// Set only after a subscription is made, so Release knows which source to detach from; null
    /// means there is nothing to remove.
    /// </summary>
    private IPending _pendingSource;

    /// <summary>
    /// The owner is stored before the lookup, and the title is passed through unchanged to the
    /// other overload.
    /// </summary>
    public void Setup(string funcName, SceneUIBuildingTitle title, ASceneUI owner)
    {
        _owner = owner;
        GameFunction gameFunc = null;
        IPending pendingSource = null;
        // The building is chosen by its GameObject name, and only Mail and SummonChest have a
        // pending source. An unknown name leaves gameFunc null, which hides the building.
        switch (gameObject.name)
        {
            case "GongHui":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Guide, out gameFunc);
                break;
            case "JingJiChang":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Arena, out gameFunc);
                break;
            case "RanShaoYuanZhen":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.BurnningCrusade, out gameFunc);
                break;
            case "ShangRen":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Shop, out gameFunc);
                break;
            case "ShiGuangZhiXu":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.TimePortal, out gameFunc);
                break;
            case "YingXiongShiLian":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.HeroTrail, out gameFunc);
                break;
            case "YouXiang":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Mail, out gameFunc);
                // The mail building's pending marker follows GameEmailManager's HavePending and
                // its change event.
                pendingSource = GameEmailManager.GetInstance();  
                break;
            case "ZhanYi":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.MainCampaign, out gameFunc);
                break;
            case "ZhaoHuanBaoXiang":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.SummonChest, out gameFunc);
                pendingSource = TreasureChestDataManager.GetInstance();
                break;
            case "ZhuangBeiFuMo":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.EquipEnhance, out gameFunc);
                break;
            case "DiJingShangRen":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.GoblinShop, out gameFunc);
                break;
            case "ShenMiShangDi":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.BlackMarket, out gameFunc);
                break;
            default:
                break;
        }
        // TryGetFunction may leave gameFunc null, and the overload below handles that.
        Setup(gameFunc, title, pendingSource);
    }
    /// <summary>
    /// pendingSource defaults to null, so a caller that passes only a function and a title gets the
    /// pending marker turned off by SetupPending.
    /// </summary>
    public void Setup(GameFunction func, SceneUIBuildingTitle title,IPending pendingSource=null)
    {
        _controlFunc = func;
        // This must be assigned before the UpdateView calls below, because ShowBuilding and
        // ShowLock both use _title.
        _title = title;
        // With no function, the building is hidden and the pending subscription is skipped, so the
        // pending marker keeps its previous state.
        if (func == null)
        {
            UpdateView(GameFunctionState.None);
            return;
        }
        // The current State is applied right away, and later changes arrive through the handler.
        _controlFunc.OnGameFunctionStateChange += HandleOnGameFunctionStateChange;
        UpdateView(_controlFunc.State);
        SetupPending(pendingSource);
    }

    /// <summary>
    /// Uses the same name-to-function mapping as Setup for the names listed here and gives no
    /// pending source; any other name, including DiJingShangRen and ShenMiShangDi, returns null.
    /// </summary>
    protected GameFunction GetGameFunctionByName(string name) {
        GameFunction gameFunc=null;
        switch (name) {
            case "GongHui":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Guide, out gameFunc);
                break;
            case "JingJiChang":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Arena, out gameFunc);
                break;
            case "RanShaoYuanZhen":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.BurnningCrusade, out gameFunc);
                break;
            case "ShangRen":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Shop, out gameFunc);
                break;
            case "ShiGuangZhiXu":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.TimePortal, out gameFunc);
                break;
            case "YingXiongShiLian":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.HeroTrail, out gameFunc);
                break;
            case "YouXiang":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.Mail, out gameFunc);
                break;
            case "ZhanYi":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.MainCampaign, out gameFunc);
                break;
            case "ZhaoHuanBaoXiang":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.SummonChest, out gameFunc);
                break;
            case "ZhuangBeiFuMo":
                GameFunctionManager.GetInstance().TryGetFunction(GameFunctionType.EquipEnhance, out gameFunc);
                break;
            default:
                break;
        }
        return gameFunc;
    }
    /// <summary>
    /// The view is updated first, and then GuideSystem is told which function changed and its new
    /// state.
    /// </summary>
    private void HandleOnGameFunctionStateChange(GameFunctionState newState)
    {
        UpdateView(newState);
        // _controlFunc is not null here, because this handler is attached only when Setup receives
        // a function.
        GuideSystem.GetInstance().OnGameFunctionStateChange(_controlFunc.functionType, newState);
    }
    private void SetupPending(IPending pendingSource)
    {
        // A null source turns the marker off and leaves _pendingSource as it was.
        if (pendingSource == null) 
        {
            ShowPending(false);
            return;
        }
        // This is unsubscribed in Release.
        _pendingSource = pendingSource;
        pendingSource.OnPendingStateChange +=HandleOnPendingStateChange ;
        // HavePending gives the initial marker state, and later changes come through
        // HandleOnPendingStateChange.
        ShowPending(pendingSource.HavePending);
    }
    private void HandleOnPendingStateChange(bool curValue)
    {
        ShowPending(curValue);
    }

    public void Release()
    {
        // _controlFunc is kept after release, so a second call removes the handler again, which
        // does nothing on a C# event that no longer holds it.
        if (_controlFunc != null)
        {
            _controlFunc.OnGameFunctionStateChange -= HandleOnGameFunctionStateChange;
        }
        if (_pendingSource != null)
        {
            _pendingSource.OnPendingStateChange -= HandleOnPendingStateChange;
            // Clearing the field makes a second Release skip the pending source.
            _pendingSource = null;
        }
    }

    /// <summary>
    /// Values outside the four listed states leave the view unchanged.
    /// </summary>
    protected void UpdateView(GameFunctionState newState)
    {
        // For example, Lock shows the building and its title with the lock, while None hides both
        // the building and its title.
        switch (newState)
        {
            case GameFunctionState.None:
                ShowBuilding(false);
                ShowLock(false);
                ShowTimeLimit(false);
                break;
            case GameFunctionState.Lock:
                ShowBuilding(true);
                ShowLock(true);
                ShowTimeLimit(false);
                break;
            case GameFunctionState.Unlock:
                ShowBuilding(true);
                ShowLock(false);
                ShowTimeLimit(false);
                break;
            case GameFunctionState.TimeLimit:
                ShowBuilding(true);
                ShowLock(false);
                ShowTimeLimit(true);
                break;
            default:
                break;
        }
    }

    protected void ShowBuilding(bool show)
    {
        // The title is a separate object, so it is toggled along with the building itself.
        NGUITools.SetActive(_title.gameObject, show);
        // Deactivating this GameObject does not remove the event subscriptions, so a later state
        // change still reaches UpdateView and can show the building again.
        gameObject.SetActive(show);
    }

    protected void ShowLock(bool show)
    {
        // The lock display is handled entirely by the title object.
        _title.ShowLock(show);
    }

    protected void ShowTimeLimit(bool show)
    {

    }
    /// <summary>
    ///  显示待处理节点
    /// </summary>
    /// <param name="show">如果为true，有待处理节点；如果为false，没有待处理节点</param>
    protected void ShowPending(bool show)
    {
        // Called on setup and on every pending change from the subscribed source.
        _title.ShowPending(show);
    }
}
