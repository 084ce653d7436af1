using UnityEngine;

public delegate void SceneEventDele(SceneEventType eventType);

/// <summary>
/// Singleton entry point for scene control. Startup registers it as a network listener and creates
/// the SceneModel bound to the scene view object. ChangeScene then updates that model, and the view
/// object starts loading from the model's event. OnSceneEvent relays the load stages that the view
/// object raises together with its own event. ChangeScene depends on Startup having run, because
/// _model is only created there.
/// </summary>
public class SceneModule : IMessageListener
{
    private static SceneModule _instance;

    #region Model
    private SceneModel _model;
    #endregion

    #region Events Definition
    public event SceneEventDele OnSceneEvent;
    public void InvokeSceneEvent(SceneEventType eventType)
    {
        if (OnSceneEvent != null)
        {
            OnSceneEvent(eventType);
        }
    }
    #endregion

    private SceneModule()
    {
    }

    public static SceneModule GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SceneModule();
        }

        return _instance;
    }

    public void Startup(object param = null)
    {
        NetworkManager.GetInstance().AddMessageListener(this);
        SetupModuleMVC();
    }

    public void Terminate(object param = null)
    {
        NetworkManager.GetInstance().RemoveMessageListener(this);
    }

    protected void SetupModuleMVC()
    {
        _model = new SceneModel();
        SteinSceneViewObject.GetInstance().BindSceneModel(_model);

    }

    #region IMessageListener
    /// <summary>
    /// Reads the command id but returns false for every message.
    /// </summary>
    public bool OnMessage(MessageBase message)
    {
        bool retVal = true;

        short cmdId = message.commandId;

        retVal = false;

        return retVal;
    }
    #endregion

    /// <summary>
    /// The model event runs synchronously between the two hooks. PostSceneChange therefore runs
    /// after the load has been started, not after it finishes.
    /// </summary>
    public void ChangeScene(int sceneResId)
    {
        PreSceneChange();

        _model.ChangeScene(sceneResId);

        PostSceneChange();
    }

    /// <summary>
    /// The tag must be set before SetupDoodads runs to change which doodads load in the first pass.
    /// </summary>
    public void SetFirstpassTag(string tag)
    {
        SteinSceneViewObject.GetInstance().SetFirstPassDoodadsTag(tag);
    }

    protected void PreSceneChange()
    {
    }

    protected void PostSceneChange()
    {
    }

    public SteinCombatZoneData GetCombatZone(int index)
    {
        return SteinSceneViewObject.GetInstance().GetCombatZone(index);
    }

    /// <summary>
    /// Releases everything the view object loaded before freeing memory.
    /// </summary>
    public void CloseScene()
    {
        SteinSceneViewObject.GetInstance().Release();
        SteinGeneralUtils.SteinFreeMem();
    }
}
