/// <summary>
/// Callbacks for UI alerts and hero-gain confirmation.
/// </summary>
public delegate void AlertDelegate(object data);
public delegate void ConfirmGetHeroCallBack();
/// <summary>
/// 容器动画事件
/// </summary>
public enum AnimEvent : sbyte
{
    Prepare = 0,
    Start = 1,
    Complete_ToSmall = 2,
    Complete_ToNormal = 3,
}
public delegate void CanSetContainerAnimDele(AnimEvent evt, ASUIItemBase item);
/// <summary>
/// 装备格子状态
/// </summary>
public enum EquipCellState : int
{
    Equiped = 0,
    HaveEquip_CanEquip = 1,
    CanAssemble_CanEquip = 2,
    HaveEquip_CanNotEquip = 3,
    CanAssemble_CanNotEquip = 4,
    NoEquip = 5,
}
public delegate void EquipCellStateChangeDele(EquipCellState state);
