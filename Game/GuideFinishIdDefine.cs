/// <summary>
/// Guide ids checked by name.
/// </summary>
public enum GuideFinishIdDefine
{
    ID_10_CheckCourage = 10,
}
