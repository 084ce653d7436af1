/*
 * Draws one chapter panel of the expedition map: its background sprite, width and horizontal
 * offset, plus a cloud overlay covering the chapter. The chapter number comes in through
 * SetContentImpl and is kept in index, and every later call reads it, so SetContentImpl must run
 * first. Widths and progress come from the ExpeditionDataManager singleton. SetCloudMaskState sets
 * the cloud's visibility straight from the current plot, while SetCloudFadeOut tweens it to
 * transparent and hides it once the tween finishes.
 */
using UnityEngine;

/// <summary>
/// 远征界面章
/// </summary>
public class ExpeditionChapterItem : ASUIItemBase
{
    /// <summary>
    /// Names of child widgets, plus the prefix that the 1-based chapter number is appended to when
    /// building the background sprite name.
    /// </summary>
    public class ComponentName
    {
        public const string CloudMask = "cloud_mask";
        public const string ChapterBg = "chapter_bg";
        public const string ChapterBgPrefix = "crusade_bg_";
    }

    /// <summary>
    /// 章背景
    /// </summary>
    private UISprite _chapterBg;

    /// <summary>
    /// 云雾图片
    /// </summary>
    private UISprite _cloudMask;

    /// <summary>
    /// 0-based chapter number from SetContentImpl; it also becomes the item id.
    /// </summary>
    private int index;

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sprite_widget = widget as SUISpriteWidget;
                // Only the cloud sprite is bound here; the background is the sprite on this item's
                // own GameObject, fetched in SetContentImpl.
                switch (sprite_widget.sprite.name)
                {
                    case "cloud_mask":
                        _cloudMask = sprite_widget.sprite;
                        break;
                }
                break;
        }

    }

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }

        // Content must be a boxed int chapter index; null leaves the item untouched.
        index = (int)content;
        this.id = index;

        var chapterSizeList = ExpeditionDataManager.GetInstance().chapterSizeList;

        _chapterBg = this.GetComponent<UISprite>();
        // Sprite names are 1-based, so chapter index 0 uses the prefix followed by 1.
        _chapterBg.spriteName = ComponentName.ChapterBgPrefix + (index + 1);
        _chapterBg.width = chapterSizeList[index];
        // The mask table is keyed 1-based, so index 0 looks up key 1, giving width 790.
        _cloudMask.width = ExpeditionDataManager.GetInstance().GetChapterMaskSize(index + 1);

        // Places the cloud at the background's right edge, so it covers the region beyond this
        // chapter.
        _cloudMask.transform.localPosition = new Vector3(_chapterBg.width, 0, 0);

        // Each earlier chapter adds its width minus a 77 overlap; for index 2 this gives
        // (1326-77)+(654-77)=1826, and chapter 0 sits at 0.
        int xPos = 0;
        for (int i = 0; i < index; i++)
        {
            xPos += chapterSizeList[i];
            xPos -= 77;
        }
        transform.localPosition = new Vector3(xPos, 0, 0);
    }

    /// <summary>
    /// 设置云雾为消失状态
    /// </summary>
    public void SetCloudFadeOut()
    {
        var tweenObj = TweenAlpha.Begin(_cloudMask.gameObject, 0.3f, 0);
        // The final argument makes the callback fire once, so the cloud is deactivated only after
        // the 0.3 second fade to alpha 0.
        EventDelegate.Add(tweenObj.onFinished, OnFadeOutFinished, true);
    }

    private void OnFadeOutFinished()
    {
        NGUITools.SetActive(_cloudMask.gameObject, false);
    }

    /// <summary>
    /// 在刚进入远征时候，没有触发动画的话，显示前需要设置云雾的状态
    /// </summary>
    public void SetCloudMaskState()
    {
        // Despite its name, the helper returns true when the cloud should stay visible.
        bool isShow = HideChapterMaskByChapterIndex(index);
        NGUITools.SetActive(_cloudMask.gameObject, isShow);
    }
    /// <summary>
    /// Each of the first three chapters covers four plots; its cloud clears once currentPlot has
    /// moved beyond the chapter's last plot (3, 7 or 11) or that last plot is the current one and
    /// passed. Any other index keeps the cloud shown.
    /// </summary>
    private bool HideChapterMaskByChapterIndex(int index)
    {
        int currentPlot = ExpeditionDataManager.GetInstance().currentPlot;
        ExpeditionPlotData plotData = ExpeditionDataManager.GetInstance().GetPlotData(currentPlot);
        bool show = true;
        switch (index)
        {
            case 0:
                {
                    // For example, currentPlot 4 clears chapter 0's cloud, and so does currentPlot
                    // 3 when plot 3 is passed.
                    if (currentPlot > 3 || (plotData.index == 3 && plotData.isPass))
                    {
                        show = false;
                    }
                    break;
                }
            case 1:
                {
                    if (currentPlot > 7 || (plotData.index == 7 && plotData.isPass))
                    {
                        show = false;
                    }
                    break;
                }
            case 2:
                {
                    if (currentPlot > 11 || (plotData.index == 11 && plotData.isPass))
                    {
                        show = false;
                    }
                    break;
                }
        }
        return show;
    }
}
