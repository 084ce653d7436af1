/*
 * Shows the left arrow on every page except FirstPages and the right arrow on every page except
 * the last, TotlePages - 1; Init and SetCurValue both reapply this.
 */
using UnityEngine;

/// <summary>
/// 控制两端的箭头
/// </summary>
public class UIPageArrow : UIWidgetContainer
{
    public GameObject LeftArrow;
    public GameObject RightArrow;
    public int FirstPages = 0;
    public int TotlePages = 1;
    protected int Cur = 0;

    protected void Start()
    {
        // Applies the current field values, so an Init call made before Start is kept.
        Init(Cur, FirstPages, TotlePages);
    }

    public void Init(int cur, int min, int max)
    {
        Cur = cur;
        FirstPages = min;
        TotlePages = max;
        SynArrowVisable();
    }

    public void SetCurValue(int cur)
    {
        Cur = cur;
        SynArrowVisable();
    }

    private void SynArrowVisable()
    {
        int cur = Cur;
        if (LeftArrow != null)
        {
            NGUITools.SetActive(LeftArrow, cur != FirstPages);
        }
        if (RightArrow != null)
        {
            NGUITools.SetActive(RightArrow, cur!= TotlePages - 1);
        }
    }
}
