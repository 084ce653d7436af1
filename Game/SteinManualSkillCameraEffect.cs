/// <summary>
/// 手动技能相机特效
/// </summary>
public class SteinManualSkillCameraEffect
{
}
