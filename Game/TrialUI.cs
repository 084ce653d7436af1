/// <summary>
/// Trial activity popup that gives its container the "listitem_trial" prefab with a
/// ListItem_CaveOrTrial component and fills it from ActivityGoals' TrialActivityList under title
/// string 3102.
/// </summary>
public class TrialUI : ActivityGroupUIBase
{
    protected override void SetupContainer(SUIFactoryContainer container)
    {
        container.SetPrefab(SteinGeneralUtils.EnsureComponent<ListItem_CaveOrTrial>(LoadGameObject("listitem_trial")));
    }

    protected override void RushUIData()
    {
        _lab_Title.text = ManualLangCommon.GetString(3102);
        RushGoalsList(ActivityGoals.GetInstance().TrialActivityList);
    }
}
