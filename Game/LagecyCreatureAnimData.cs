/*
 * Component that names an animation set and pairs each animation clip with a logic type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AnimClipData
{
    public AnimationClip animClip;
    public int animLogicType;
}

public class LagecyCreatureAnimData : MonoBehaviour {

    public string AnimSetName;

    public List<AnimClipData> LagecyAnimList;
}
