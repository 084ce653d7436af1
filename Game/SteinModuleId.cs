/// <summary>
/// Module ids. The number names the module's UI bundle (UIRes/&lt;id&gt;.unity3d) and is the
/// thousands of its label text ids (module * 1000 + ui * 100 + label). None is never loaded.
/// </summary>
public enum SteinModuleId
{
    None = 0,
    MainMenu = 1,
    SceneLoading = 2,
    Fight = 3,
    CombatResult = 4,
    Tip = 5,
    HeroInfo = 6,
    RoleBag = 7,
    SceneUI = 8,
    Chapter = 9,
    FunctionMenu = 10,
    Team = 11,
    TeamInfo = 12,
    Alert = 13,
    Sweep = 14,
    Shop = 15,
    VIP = 16,
    DailyGoals = 17,
    Arena = 18,
    TreasureChest = 19,
    DailySignin = 20,
    Enchant = 21,
    GameEmail = 22,
    Guide = 23,
    Expedition = 24,
}
