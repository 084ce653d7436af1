/// <summary>
/// Integer codes 0 to 5 for character actions: breath, move, hit, death, cheer and RestAction2.
/// </summary>
public class CharacterActionDefine
{
	public const int BreathAction = 0;
	public const int MoveAction = 1;
	public const int BeHitAction = 2;
	public const int DeadAction = 3;
	public const int CheerAction = 4;
	public const int RestAction2 = 5;
}
