/*
 * Pairs a battle type with a plot id for BattleResultModule's BackToMenu command.
 */
using UnityEngine;

public class BattleTempData
{

	public BattleType battleType;

	public int plotId;

}
