/*
 * Integer codes 0 to 3 that tell hero sound kinds apart.
 */
using UnityEngine;

public class HeroSoundType
{
    public const int HERO_DEAD = 0;
    public const int HERO_SELECTED = 1; //选中
    public const int CAST_SKILL_SOUND = 2; //技能音效
    public const int  BEHIT_SOUND = 3;
}
