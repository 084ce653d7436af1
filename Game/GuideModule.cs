/*
 * Guide UI module that registers its three guide screens under fixed ids with their prefab names.
 * It handles no messages or custom commands and asks for its UIs to be cached.
 */
using UnityEngine;

public class GuideModule : ASteinUIModuleBase
{
    #region Override

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
    }

    public override bool OnMessage(MessageBase message)
    {
        return false;
    }

    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.Guide;
        }
    }

    /// <summary>
    /// Ids used to open these screens; RegistUIs maps each one to a prefab name and a UI class.
    /// </summary>
    public const int UIID_POINTER_GUIDE = 0;
    public const int UIID_NORMAL_GUIDE = 1;
    public const int UIID_STORY_GUIDE = 2;

    protected override void RegistUIs()
    {
        UIRegist.Add(UIID_POINTER_GUIDE, new UIRegisttryData("pointer_guide_ui", typeof(PointerGuideUI)));

        UIRegist.Add(UIID_NORMAL_GUIDE, new UIRegisttryData("character_normal_guide", typeof(CharacterNormalGuideUI)));

        UIRegist.Add(UIID_STORY_GUIDE, new UIRegisttryData("characterGuide3d_UI", typeof(CharacterGuide3D)));
    }

    /// <summary>
    /// 是否使用UI缓存
    /// </summary>
    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }
    #endregion
}
