/// <summary>
/// Holds effect IDs and maps each mount position to the name of the bone or anchor node that
/// effects attach to. GetEffectMountNode does that conversion, and the effect views pass the
/// returned name to a creature's FindBone.
/// </summary>
public class GameEffectProtocol
{
	public const int autoSkillEffectId = 20393;
    
    /// <summary>
    /// 免疫物理的特效
    /// </summary>
    public const int PhysicalImmueEffectId = 20395;
    /// <summary>
    /// 免疫魔法的特效
    /// </summary>
    public const int MagicImmueEffectId = 20043;

    //血条特效切换
    public const int BOSS_EFFECT_ID = 20394;

    /// <summary>
    /// _Num comes last, with value 13, the number of positions before it. A new position has to go
    /// before it and needs its own case in GetEffectMountNode.
    /// </summary>
    public enum EffectMountPos{
		Root,	
		Head,			//头部
		Body,			//身体
		RightClavicle,	//右手放大镜
		LeftClavicle,	//左手放大镜
		RightForearm,	//右手放大镜
		LeftForearm,	//左手放大镜
        RightHand,      //右手武器模型
        LeftHand,       //左手武器模型
        UponHeadPoint,  //头上特效点，预览时位置会变化
        RightHandWeapon, //右手武器bip
        LeftHandWeapon, //左手武器bip
        FixUponHead,    //头上特效点，位置固定
		_Num,
	}
    /// <summary>
    /// Names passed to FindBone. Head through LeftHand use the Bip01 prefix; the others are
    /// separate anchor nodes.
    /// </summary>
    public static class EffectMountNode
    {
        #region EffectMountNode
		public const string Head	= "Bip01_Head";		//头部
		public const string Body	= "Bip01_Spine";	//身体
        public const string RightClavicle = "Bip01_R_Clavicle";	//右手放大镜
		public const string LeftClavicle	= "Bip01_L_Clavicle";	//左手放大镜
        public const string RightForearm = "Bip01_R_Forearm"; //右手放大镜
        public const string LeftForearm = "Bip01_L_Forearm"; //左手放大镜
        public const string RightHand = "Bip01_R_Hand"; //右手武器模型
        public const string LeftHand = "Bip01_L_Hand"; //左手武器模型
        public const string UponHeadPoint = "Head_tx"; //头上特效点
        public const string RightHandWeapon = "R_Hand_Weapon_At01"; //右手武器
        public const string LeftHandWeapon = "L_Hand_Weapon_At01"; //左手武器
        public const string FIX_UPON_HEAD = "Fix_Upon_Head"; //头上特效点锚点节点
        
        #endregion
    }

    /// <summary>
    /// Root, _Num and any other value without a case return string.Empty, not null. What a lookup
    /// with that name finds is up to FindBone.
    /// </summary>
    public static string GetEffectMountNode(EffectMountPos pos)
    {
        string sNode = string.Empty;
        switch (pos)
        {
            #region GetEffectMountNode
            case EffectMountPos.Head:
                sNode = EffectMountNode.Head;
                break;
            case EffectMountPos.Body:
                sNode = EffectMountNode.Body;
                break;
            case EffectMountPos.RightClavicle:
                sNode = EffectMountNode.RightClavicle;
                break;
            case EffectMountPos.LeftClavicle:
                sNode = EffectMountNode.LeftClavicle;
                break;
            case EffectMountPos.RightForearm:
                sNode = EffectMountNode.RightForearm;
                break;
            case EffectMountPos.LeftForearm:
                sNode = EffectMountNode.LeftForearm;
                break;
            case EffectMountPos.RightHand:
                sNode = EffectMountNode.RightHand;
                break;
            case EffectMountPos.LeftHand:
                sNode = EffectMountNode.LeftHand;
                break;
            case EffectMountPos.UponHeadPoint:
                sNode = EffectMountNode.UponHeadPoint;
                break;
            case EffectMountPos.RightHandWeapon:
                sNode = EffectMountNode.RightHandWeapon;
                break; 
            case EffectMountPos.LeftHandWeapon:
                sNode = EffectMountNode.LeftHandWeapon;
                break;
            case EffectMountPos.FixUponHead:
                sNode = EffectMountNode.FIX_UPON_HEAD;
                break;
            #endregion
        }
        return sNode;
    }
}
