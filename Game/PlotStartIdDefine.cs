/// <summary>
/// First chapter ids of the chapter kinds.
/// </summary>
public enum PlotStartIdDefine
{
    EliteChapterStart = GameChapterManager.ChapterId_EliteStart,
}
