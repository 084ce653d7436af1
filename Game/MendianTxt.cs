/// <summary>
/// Text ids of the shopkeepers' sentences; each shop picks from a range of them.
/// </summary>
public class MendianTxt
{
    public const int NpcTxt2500 = 2500;
    public const int NpcTxt2504 = 2504;
    public const int NpcTxt2508 = 2508;
    public const int NpcTxt2512 = 2512;
    public const int NpcTxt2515 = 2515;
    public const int NpcTxt2516 = 2516;
    public const int NpcTxt2520 = 2520;
    public const int NpcTxt2524 = 2524;
    public const int NpcTxt2528 = 2528;
    public const int NpcTxt2532 = 2532;
    public const int NpcTxt2536 = 2536;
    public const int NpcTxt2548 = 2548;
    public const int NpcTxt2552 = 2552;
    public const int NpcTxt2556 = 2556;
    public const int NpcTxt2560 = 2560;
}
