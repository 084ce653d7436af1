/*
 * A list row comparing one upgrade-star property. Auto-assembly picks the labels and the
 * background toggle out by object name. SetContentImpl then fills them from an UpgradeStarItemData
 * with the property name, the two rate values, the bracketed add text and an alternating
 * background.
 */
using UnityEngine ;

public class ListItem_UpgradeStar : ASUIItemBase
    {
        #region Widget
        public UILabel _propertyName;
        public UILabel _leftValue;
        public UILabel _rightValue;
        public UILabel _addValue;
        public UIToggle _bgToggle;
        #endregion
        public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
        {
            base.OnAutoWidgetAssebled(widgetType, widget);
            switch (widgetType)
            {   
                case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget labWidget = widget as SUILableWidget;
                    // A label whose name matches none of these cases is ignored, and its field
                    // stays unassigned.
                    switch (labWidget.lable.name)
                    {
                        case "lab_propertyname":
                            _propertyName = labWidget.lable;
                            break;
                        case "lab_addvalue_left":
                            _leftValue = labWidget.lable;
                            break;
                        case "lab_addvalue_right":
                            _rightValue = labWidget.lable;
                            break;
                        case "lab_property_value":
                            _addValue = labWidget.lable;
                            break;
                    }
                }
                break;
                case DynamicUIControlData.WidgetType.Toggle:
                    {
                        SUIToggleWidget tglwidget = widget as SUIToggleWidget;
                        switch (tglwidget.toggle.name)
                        {
                            case "toggle_bg":
                                _bgToggle = tglwidget.toggle;
                                break;

                        }
                    }
                    break;
            }
        }

        public override void SetContentImpl(object content)
        {
            UpgradeStarItemData data = content as UpgradeStarItemData;
            // Content of any other type is ignored, so the row keeps whatever it showed before.
            if (data == null)
            {
                return;
            }
            // typeId is used directly as the lookup key into the property-name map.
            _propertyName.text = HeroPropertyCommon.HERO_DETAILVIEW_MAP[data.typeId];
            _leftValue.text = data.leftValue_Rate.ToString();
            _rightValue.text = data.rightValue_Rate.ToString();

			_addValue.text = "(" + data.AddValueStr + ")";
            // Even indices turn the background toggle on and odd ones turn it off, striping the
            // rows: index 0 is on, 1 is off, 2 is on.
            _bgToggle.value = data.itemIndex%2 == 0;
        }

    }
