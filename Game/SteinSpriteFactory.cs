/*
 * Maps a SpriteType to a new character: Normal gives a NormalCharacter, and any other value logs
 * an error and returns null.
 */
using UnityEngine;
public sealed class SteinSpriteFactory 
{
	public enum SpriteType
	{
		Normal
	}

    private static ASteinCharacterBase GetSprite(SteinSpriteFactory.SpriteType stype)
    {
        ASteinCharacterBase spriteInst = null;
        switch (stype)
        {
            case SpriteType.Normal:
                spriteInst = new NormalCharacter();
                break;
            default:
                Debug.LogError("Try to create invalid sprite type");
                break;
        }   
        return spriteInst;
    }
}
