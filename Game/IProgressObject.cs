public delegate void ProgressChangeDele(float progress);

/// <summary>
/// 是进度相关类的接口
/// </summary>
public interface IProgressObject
{
    /// <summary>
    /// Handlers receive the current Progress value on each change.
    /// </summary>
    event ProgressChangeDele OnProgressChange;

    /// <summary>
    /// 进度
    /// </summary>
    float Progress { get; }

    void ResetProgress();
}
