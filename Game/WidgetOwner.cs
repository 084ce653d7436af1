/*
 * Base for UI components whose widgets are assembled by a SteinUIWidgetContainer and looked up by
 * type and name. Unity's Update is routed to the overridable OnUpdate.
 */
using System;
using UnityEngine;

public abstract class WidgetOwner : MonoBehaviour
{
  protected SteinUIWidgetContainer _widgetContainer;

  protected virtual bool UseLua { get { return false; } }

  public void AssembleWidget()
  {
    // When UseLua is true, no container is added here, so a subclass must assign _widgetContainer
    // beforehand.
    if (_widgetContainer == null && !UseLua)
      _widgetContainer = SteinGeneralUtils.EnsureComponent<SteinUIWidgetContainer>(gameObject);
    this._widgetContainer.AssembleWidget(this);
  }

  public virtual void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
  {
  }

  private void Update()
  {
    this.OnUpdate();
  }

  protected virtual void OnUpdate()
  {
  }

  public ASteinUIWidgetBase FindWidget(DynamicUIControlData.WidgetType type, string name)
  {
    return this._widgetContainer.FindWidget(type, name);
  }

  /// <summary>
  /// Depth-first search below t, or this transform by default, checking each child's name before
  /// descending into it; t itself is never matched, and the first hit wins.
  /// </summary>
  public GameObject GetGameObjectInChildren(string targetObjectName, Transform t = null)
  {
    if ((UnityEngine.Object) t == (UnityEngine.Object) null)
      t = this.transform;
    if ((UnityEngine.Object) t == (UnityEngine.Object) null)
      return (GameObject) null;
    foreach (Transform transform in t)
    {
      if (transform.name == targetObjectName)
        return transform.gameObject;
      GameObject childInChildren = this.GetGameObjectInChildren(targetObjectName, transform);
      if ((UnityEngine.Object) childInChildren != (UnityEngine.Object) null)
        return childInChildren;
    }
    return (GameObject) null;
  }

  public virtual void CallLuaFunction(string methodName, params object[] param)
  {
  }
}
