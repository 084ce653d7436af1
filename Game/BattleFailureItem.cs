/// <summary>
/// One card on the battle-failure screen. As widgets are assembled it keeps any sprite widget as
/// the picture, and the labels named in ComponentName as title and description. SetContentImpl then
/// copies a BattleFailureData's title, desc and spriteName onto them, and ignores null or any other
/// content type.
/// </summary>
public class BattleFailureItem : ASUIItemBase
{
    /**界面组件名*/
	public class ComponentName{
		public const string Title = "title";
		public const string Desc = "desc";
	}

	private UISprite _sprite;
	private UILabel _title;
	private UILabel _desc;

	private void ManualAssembleComponent(){
	}

	public override void OnAutoWidgetAssebled (DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled (widgetType, widget);
		// Sprites are not matched by name, so if the layout has more than one, the last one
		// assembled is kept.
		switch(widgetType){
		case DynamicUIControlData.WidgetType.Sprite:
			SUISpriteWidget sw = (SUISpriteWidget)widget;
			this._sprite = sw.sprite;
			break;
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget lw = (SUILableWidget)widget;
			switch(lw.lable.name){
			case ComponentName.Title:
				_title = lw.lable;
				break;
			case ComponentName.Desc:
				_desc = lw.lable;
				break;
			}
			break;
		}
		this.ManualAssembleComponent ();
	}

	public override void SetContentImpl (object content)
	{
		if(content==null){return;}
        BattleFailureUI.BattleFailureData data = content as BattleFailureUI.BattleFailureData;
	    if (data == null) return;
	    this._title.text = data.title;
	    this._desc.text = data.desc;
	    this._sprite.spriteName = data.spriteName;
	}
}
