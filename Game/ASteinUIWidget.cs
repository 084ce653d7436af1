/*
 * Abstract base for UI widget wrappers. The constructor stores the control data and owner, then
 * calls the subclass's Init, so Init runs before any derived constructor body. name, WidgetType
 * and gameObject all read from the stored data.
 */
using UnityEngine;

public abstract class ASteinUIWidgetBase
{
	protected DynamicUIControlData	_data;
	protected WidgetOwner			_owner;

	protected abstract void Init(DynamicUIControlData data, WidgetOwner owner);
	public abstract void Release();

	public ASteinUIWidgetBase(DynamicUIControlData data, WidgetOwner owner)
	{
		_data = data;
		_owner = owner;
		Init(data, owner);
	}

	public string name
	{
		get { return _data.widget.name; }
	}

	public DynamicUIControlData.WidgetType WidgetType
	{
		get { return _data.type; }
	}

	public GameObject gameObject
	{
		get { return _data.widget;}
	}

}

public abstract class ASteinUILuaWidgetBase : ASteinUIWidgetBase
{
	public ASteinUILuaWidgetBase(DynamicUIControlData data, WidgetOwner owner)
		:base(data, owner)
	{
		
	}

}
