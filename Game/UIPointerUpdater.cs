/*
 * Pointer updater for 2D UI targets, using the front 2D displayer's UI camera.
 */
using UnityEngine;

/// <summary>
/// 用于2dui控件指向
/// </summary>
public class UIPointerUpdater : PointerPosUpdaterBase
{
    protected override Camera targetCamera
    {
        get
        {
            return SteinGUIManager.GetInstance().front2DDisplayer.UICamera;
        }
    }
}
