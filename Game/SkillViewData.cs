
/// <summary>
/// Visual and sound ids for one skill. Fields set to -1 keep -1 when the table leaves them unset.
/// castScale defaults to 1.
/// </summary>
public class SkillViewData : IClientData
{
    /// <summary>
    /// 技能表现ID
    /// </summary>
	public int		id;
    /// <summary>
    /// 建议动作
    /// </summary>
    public int prepareAction;
    /// <summary>
    /// 建议吟唱特效
    /// </summary>
    public int prepareEffect;
    /// <summary>
    /// 施法动作
    /// </summary>
    public int castAction;
    /// <summary>
    /// 施法特效
    /// </summary>
    public int castEffect;
    /// <summary>
    /// 飞行特效
    /// </summary>
    public int bulletEffect;
    /// <summary>
    /// 击中特效
    /// </summary>
    public int beHitEffect;
    /// <summary>
    /// 作用范围特效
    /// </summary>
    public int scopeEffect;
    /// <summary>
    /// 震屏时间
    /// </summary>
    public float camShakeTime;
    public int attackEffect = -1;
    public int specialCastEffect = -1;
    public float castScale = 1f;
    public int castSound = -1;
    public int beHitSound = -1;
    public int castHeroAudio = -1;
    public int beHitHeroAudio = -1;

    public int key
    {
        get;
        set;
    }
}
