/// <summary>
/// Moments in a buff's life that invoke or revoke its effects.
/// </summary>
public enum SteinBuffEventType
{
    BuffAdd = 0,
    IntervalUpdate = 1,
    BuffRemove = 2,
    TimeUp = 3,
    OwnerIsHit = 4,
    OwnerIsAttack = 5,
    OwnerDeath = 6,
    OwnerResurrection = 7,
}
