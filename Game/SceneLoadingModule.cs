/*
 * Module with the SceneLoading ID that registers SceneLoadingUI as its one UI at index 0 and keeps
 * that UI cached. It ignores custom commands and returns false for every message.
 */
using UnityEngine;

public class SceneLoadingModule : ASteinUIModuleBase
{
    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.SceneLoading;
        }
    }

    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
    }

    #region 界面
    protected override void RegistUIs()
    {
        UIRegist.Add(0,
            new UIRegisttryData(typeof(SceneLoadingUI).Name,
            typeof(SceneLoadingUI)));
    }
    #endregion

    public override bool OnMessage(MessageBase message)
    {
        return false;
    }
}
