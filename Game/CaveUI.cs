/// <summary>
/// Cave activity popup that builds its items by loading the listitem_cave object and ensuring it
/// has a ListItem_CaveOrTrial component, then shows the cave goals list.
/// </summary>
public class CaveUI : ActivityGroupUIBase
{

    public CaveUI()
        : base()
    { 
        
    }

    protected override void SetupContainer(SUIFactoryContainer container)
    {
        container.SetPrefab(SteinGeneralUtils.EnsureComponent<ListItem_CaveOrTrial>(LoadGameObject("listitem_cave")));
    }

    #region UIStack

    protected override void RushUIData()
    {
        _lab_Title.text = ManualLangCommon.GetString(3101);
        RushGoalsList(ActivityGoals.GetInstance().CaveActivityList);
    }
    #endregion
}
