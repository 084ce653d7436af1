/*
 * Holds the current scene resource id and raises SceneDataChangeEvent on every ChangeScene, even
 * when the id is the same. SteinSceneViewObject subscribes through BindSceneModel and starts
 * loading from this event.
 */
using UnityEngine;

/**
 * Scene View Model
 * */
public class SceneModel
{
    private int _curSceneResId;

    #region Events Definition
    public delegate void SceneDataChangeDele(int sceneResId);
    public event SceneDataChangeDele SceneDataChangeEvent;
    #endregion


    #region API
    public void ChangeScene(int sceneResId)
    {
        _curSceneResId = sceneResId;

        InvokeSceneDataChangeEvent();
    }
    #endregion

    #region Helper
    protected void InvokeSceneDataChangeEvent()
    {
        if (SceneDataChangeEvent != null)
        {
            SceneDataChangeEvent(_curSceneResId);
        }
    }
    #endregion
}
