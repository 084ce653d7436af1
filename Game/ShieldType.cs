/// <summary>
/// Kind of an absorbing shield buff; read from the buff effect's fourth parameter.
/// </summary>
public enum ShieldType : byte
{
    PhysicalAbsorb = 0,
    MagicAbsorb = 1,
    Aphotic = 2,
    FlimsyBurying = 3,
    BorrowedTime = 4,
}
