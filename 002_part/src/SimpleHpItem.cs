using UnityEngine;

/// <summary>
/// One hero of a fight record: the hero's head and a bar of the health left (HeroHpData).
/// </summary>
public class SimpleHpItem : ASUIItemBase
{
    private UIIcon _headIcon;
    private UIProgressBar _hpBar;

    public override void SetContentImpl(object content)
    {
        if (!(content is HeroHpData))
        {
            return;
        }
        HeroHpData data = (HeroHpData)content;

        HeroData heroData = GameHeroDataForm.GetInstance().GetData(data.heroId);
        if (_headIcon != null && heroData != null)
        {
            _headIcon.IconID = heroData.heroHeadId;
        }
        if (_hpBar != null)
        {
            _hpBar.value = data.percentValue;
        }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                UIIcon icon = (widget as SUISpriteWidget).sprite.GetComponent<UIIcon>();
                if (icon != null)
                {
                    _headIcon = icon;
                }
                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                _hpBar = (widget as SUIProgressBarWidget).progressbar;
                break;
        }
    }
}
