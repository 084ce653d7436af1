/*
 * Creates a character of the hero's characterType, assigns its camp and then calls Init with the
 * sprite id and hero. For any type other than Normal it logs an error and returns null without
 * calling Init.
 */
using UnityEngine;

public sealed class SteinCharacterFactory 
{
	public enum CharacterType
	{
		Normal
	}

    public static ASteinCharacterBase GenerateSprite(int spriteId, GameHero hero, CharacterCampType camp)
    {
        ASteinCharacterBase spriteInst = CreateCharacter(hero.characterType);
        if(spriteInst != null)
        {
            // The camp is set before Init runs.
            spriteInst.campType = camp;
            spriteInst.Init(spriteId, hero);
        }
        return spriteInst;
    }

    private static ASteinCharacterBase CreateCharacter(SteinCharacterFactory.CharacterType stype)
    {
        ASteinCharacterBase spriteInst = null;
        switch (stype)
        {
            case CharacterType.Normal:
                spriteInst = new NormalCharacter();
                break;
            default:
                Debug.LogError("Try to create invalid sprite type");
                break;
        }   

        return spriteInst;
    }
}
