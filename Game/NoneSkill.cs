/*
 * A skill with no behavior of its own: all three visual hooks are empty, so it has only what the
 * base class gives.
 */
using UnityEngine;
public class NoneSkill : ASkillBase {
	public NoneSkill ()
	{
	}

	#region implemented abstract members of ASkillBase
	public override void PlayCastGameEffect ()
	{
	}
	public override void PlayBulletEffect ()
	{
	}
	public override void PlayAttackGameEffect ()
	{
	}
	#endregion
}
