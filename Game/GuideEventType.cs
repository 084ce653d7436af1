/// <summary>
/// Guide events and the checkers they trigger; the guide step data names them by number.
/// </summary>
public enum GuideEventType
{
    HeroNum = 0,
    EnterFunctionMenu = 1,
    GameFunctionState = 2,
    FunctionMenuState = 3,
    GameFunctionStateChange = 4,
    FunctionState = 5,
    BuildingClick = 6,
    OnUIOpen = 7,
    OnUIOpenComplete = 8,
    OnUIClosed = 9,
    GuideTargetClick = 10,
    CanGetQuestReward = 11,
    IsPassPlot = 12,
    IsCanNextFightInPlot = 13,
    IsAutoFightInPlot = 14,
    IsCanCastUltra = 15,
    HaveCanSummon_Hero = 16,
    HaveCanEquip_Hero = 17,
    /// <summary>
    /// A switch entry reads "18,guideId,subGuideId,..." (GuideStepDataForm.GetChecker).
    /// </summary>
    SwitchGuide = 18,
    HaveCanUpLevelSkill_Hero = 19,
    HaveCanUpQuality_Hero = 20,
    IsShowingSkillList_Hero = 21,
    IsPressedEquip_Hero = 22,
    HaveWayToGet = 23,
    IsTeamInitOK = 24,
    IsFinishedGuide = 25,
    GuideFlagChecker = 26,
    NextStepStory = 27,
    CurChapterType = 28,
    /// <summary>
    /// Closes the current guide step; no checker.
    /// </summary>
    OnCloseCurStep = 29,
}
