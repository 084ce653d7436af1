/*
 * Pointer updater for scene targets, which projects them through the scene view's desktop camera.
 */
using UnityEngine;

/// <summary>
/// 用于指向场景中的ui控件
/// </summary>
public class SceneUIPointerUpdater : PointerPosUpdaterBase
{
    protected override Camera targetCamera
    {
        get
        {
            return SceneUIView.GetInstance().sceneView.desktopViewCam._camera;
        }
    }
}
