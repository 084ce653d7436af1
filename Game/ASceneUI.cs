/*
 * Base class for UI that belongs to a scene view. Subclasses report their scene id and react to
 * scene load progress. This class stores the owning SceneUIView and hands widgets to a container.
 */
using UnityEngine;

public abstract class ASceneUI : WidgetOwner
{
    public SceneUIView _sceneUIView;

    /// <summary>
    /// UI所在UIView的场景id
    /// </summary>
    public abstract int SceneId
    {
        get;
    }
    /// <summary>
    /// 响应场景加载事件
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="progress"></param>
    public abstract void HandleOnSceneLoadEvent(SceneEventType eventType, float progress);

    public void SetSceneUIView(SceneUIView uiView)
    {
        _sceneUIView = uiView;
    }

    /// <summary>
    /// The container component is created on the first widget, and only when UseLua is false.
    /// </summary>
    public void AddWidget(ASteinUIWidgetBase widget)
    {
        if (_widgetContainer == null)
        {
            if (!UseLua)
            {
                _widgetContainer = SteinGeneralUtils.EnsureComponent<SteinUIWidgetContainer>(gameObject);
            }
        }
        _widgetContainer.AddWidget(widget);
    }

}
