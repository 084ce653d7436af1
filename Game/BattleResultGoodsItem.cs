/*
 * Reward-item cell on the battle-result screen. It binds the frame, icon, remind sprite and count
 * label as widgets are assembled, and shows an ItemCell's icon, count and quality frame. OnAdd
 * registers a press listener that opens an item tip above the cell while it is pressed and closes
 * it on release.
 */
using UnityEngine;

public class BattleResultGoodsItem : ASUIItemBase
{
    /**界面组件名*/
    public class ComponentName
    {
        public const string GoodsFrame = "goods_frame";
        public const string GoodsIcon = "goods_icon";
        public const string GoodsRemind = "goods_remind";
    }

    private UISprite _frame;
    private UIIcon _icon;
    private UISprite _remind;
    private UILabel _num;

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sw = (SUISpriteWidget)widget;
                switch (sw.sprite.name)
                {
                    case ComponentName.GoodsFrame:
                        this._frame = sw.sprite;
                        break;
                    case ComponentName.GoodsIcon:
                        this._icon = ((Component)sw.sprite).GetComponent<UIIcon>();
                        break;
                    case ComponentName.GoodsRemind:
                        this._remind = sw.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lw = (SUILableWidget)widget;
                // Label widgets are not matched by name; the last one assembled becomes the count
                // label.
                this._num = lw.lable;

                break;

        }
    }

    public override void OnAdd()
    {
        base.OnAdd();
        TipModule.AddTipEventListner(gameObject, this.ShowTips);
    }

    public override void SetContentImpl(object content)
    {
        // The remind sprite is hidden before the type check, so it is hidden even when the content
        // is not an ItemCell.
        NGUITools.SetActive(this._remind.gameObject, false);
        var cellData = content as ItemCell;
        if (cellData == null) return;
        _icon.IconID = cellData.Data.icon;

	    _content = cellData.Data;

        /**道具数量是否显示*/
        NGUITools.SetActive(_num.gameObject, cellData.ItemNum > 1);
        _num.text = cellData.ItemNum.ToString();

        _frame.spriteName = HeroQualityGeneral.GetQualitySpriteName(cellData.Data.type, cellData.Data.quality);
    }

    private void ShowTips(GameObject go, bool isPressed)
    {
        // Press opens the tip for this cell's item with a bottom pivot at the computed screen
        // point; release closes whichever tip is current.
        if (isPressed)
        {
            TipModel.ItemTipData data = TipModel.CurItemTipData;
            data.Data = this.GetData() as ItemData;
            data.AnchorPos = this.GetShowPos();
            data.pivot = UIWidget.Pivot.Bottom;
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.Open, data));
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.CloseCurTip, null));
        }
    }

    private Vector3 GetShowPos()
    {
        // Width and height are integers, so the halves round down. A 101 by 80 frame gives a local
        // offset of (50, 50, 0), which is half the frame plus 10 upward. That point is turned into
        // world space, then into screen pixels using the camera that draws this layer.
        var extention = new Vector3(_frame.width / 2, _frame.height / 2 + 10);
        var localPos = Vector3.zero + extention;
        var pos = this.transform.TransformPoint(localPos);
        var cam = NGUITools.FindCameraForLayer(this.gameObject.layer);
        var screenPos = cam.WorldToScreenPoint(pos);
        return screenPos;
    }
}
