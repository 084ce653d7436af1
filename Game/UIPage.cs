/*
 * Touch input arrives as NGUI OnPress and OnDrag messages. During a drag the pager follows the
 * finger within the allowed pages. On release, a press without a drag is sent as OnClick to the
 * nearest active PageItem, while a drag goes to OnDropDrag, which by default snaps to the nearest
 * cell. Outside a drag, UpdateTable derives the current page from the local position each frame;
 * when the page changed or data is dirty, it updates the arrow and progress bar, raises Evt_Change
 * and refreshes the pages around it. ToBefore, ToAfter and ToPage tween to a position clamped to
 * the range from SetPageRange, while SetDatas sets the page count, the content size used for
 * snapping and the collider.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swipeable pager that shows one PageData per cell and keeps at most three PageItem views active
/// around the current page. Horizontal pages sit at +x and the view moves to -x; vertical pages sit
/// at -y and the view moves to +y.
/// </summary>
public class UIPage : MonoBehaviour
{
    public delegate void ChangedDelegate(int evt, UIPage page);

    public const int Evt_Change = 0;
    /// <summary>
    /// Raised when a drag, ToAfter or ToPage would reach or pass _maxDragPageId.
    /// </summary>
    public const int Evt_MaxDragLimit = 1;

    public PageItem prefab;

    private Transform mTrans;

    /// <summary>
    /// Helper object created in Start under the same parent, used by OnDragEvent to turn world
    /// points into parent-local coordinates.
    /// </summary>
    private Transform emptyTrans;

    public ChangedDelegate OnChangedHandler;

    /// <summary>
    /// Set on the first OnDrag of a press; while it is true, Update skips UpdateTable so the page
    /// does not change under the finger.
    /// </summary>
    private bool mIsDragging;
    /// <summary>
    /// True from the press until the first OnDrag; on release it decides between a click and a
    /// swipe.
    /// </summary>
    private bool mIsClickStart;

    /// <summary>
    /// World touch point at press, replaced by the release point and by the point of a drag
    /// reversal.
    /// </summary>
    private Vector3 mDragStartPosition;
    /// <summary>
    /// World touch point where the current drag segment began: the first OnDrag, or the last
    /// reversal.
    /// </summary>
    private Vector3 mDragPosition;

    private Vector3 mStartPosition;

    private float mCheckTime;

    private Vector2 TotleSize = Vector2.zero;
    public Vector2 CellSize = new Vector2(520, 200);
    public Vector2 WindowSize = new Vector2(500, 200);

    //用于限定方向运动
    public Vector3 customMovement = new Vector3(1f, 0f, 0f);

    //判断拖动方向的最小距离
    private Vector3 _minDragDistance = new Vector3(10f / 1, 10f / 1, 0f);
    private Vector3 _moveStep = Vector3.zero;
    /// <summary>
    /// Drag point where _moveStep was recorded; Vector3.zero is treated as unset.
    /// </summary>
    private Vector3 _lastDragPos = Vector3.zero;
    private bool _isDirty;

    private PageData[] mContents;

    protected int totolePage;

    private Vector3 mDeltaScroll = Vector3.zero;

    protected int TopIndex = -1;

    /// <summary>
    /// Page at the view's current position, set only by UpdateTable, so during a tween it lags
    /// behind _tempPageId.
    /// </summary>
    protected int curPageId = -1;

    public int CurPageId
    {
        get { return curPageId; }
    }

    public int TotolePage
    {
        get { return totolePage; }
    }

    public bool IsHorizontal
    {
        get { return customMovement.x != 0; }
    }

    /// <summary>
    /// One PageItem per page id, created on first use and kept; pages away from the current one are
    /// only deactivated.
    /// </summary>
    private Dictionary<int, PageItem> _pageItemPool = new Dictionary<int, PageItem>();

    /// <summary>
    /// Latch so Evt_MaxDragLimit is raised once during a drag; it is cleared on release, by
    /// SetPageRange and by UpdateTable.
    /// </summary>
    private bool _isTriggerCantDrag = false;

    /// <summary>
    /// Reachable pages: _minDragPageId is inclusive and _maxDragPageId exclusive, both set by
    /// SetPageRange.
    /// </summary>
    private int _minDragPageId = 0;
    private int _maxDragPageId;

    private Vector3 _minPos_H = Vector3.zero;
    private Vector3 _maxPos_H = Vector3.zero;
    private Vector3 _minPos_V = Vector3.zero;
    private Vector3 _maxPos_V = Vector3.zero;

    /// <summary>
    /// Target page of the last MoveTo; while it differs from curPageId a move is in progress and
    /// ToBefore and ToAfter do nothing.
    /// </summary>
    public int _tempPageId = -1;

    private TweenPosition _posTween;

    void Awake()
    {
        mTrans = transform;
        // NGUI delivers press and drag events through this collider, which SetBoxCollider later
        // sizes to all pages.
        NGUITools.AddMissingComponent<BoxCollider>(gameObject);
    }

    void Start()
    {
        // Sharing the pager's parent lets the helper's localPosition express a world point in the
        // same space as the pager's localPosition.
        GameObject g = new GameObject("EmptyObject");
        emptyTrans = g.transform;
        emptyTrans.parent = transform.parent;
        transform.localPosition = mTrans.localPosition = Vector3.zero;
    }

    protected virtual void Update()
    {
        if (mIsDragging)
        {
            return;
        }

        UpdateTable();
    }

    private void OnChanged(int evt)
    {
        if (OnChangedHandler != null) OnChangedHandler(evt, this);
    }

    public UIPageProcessBar mPageProcessBar;
    public UIPageArrow mPageArrow;

    #region 手势

    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mIsClickStart = true;
        }

        if (!isPressed)
        {
            _isTriggerCantDrag = false;
        }

        var col = collider;
        if (col != null)
        {
            var ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            var depth = 0f;

            mDragStartPosition = ray.GetPoint(depth);
            mStartPosition = mTrans.position;

            col.enabled = !isPressed;
        }

        if (!isPressed)
        {
            if (mIsClickStart)
            {
                // No OnDrag arrived since the press, so the release counts as a click.
                OnClickEvent();
                mIsClickStart = false;
            }
            else
            {
                OnDragEvent();
            }
            SetDragFlag(false, Vector3.zero);
        }
        else
        {
            SetDragFlag(mIsDragging, mDragStartPosition);
        }
    }

    #region 方向移动

    private void SetDragFlag(bool isDragging, Vector3 dragPos)
    {
        mIsDragging = isDragging;
        mDragStartPosition = mDragPosition = dragPos;
        mDeltaScroll = Vector3.zero;
        mCheckTime = Time.time;
    }

    public void OnDrag(Vector2 delta)
    {
        mIsClickStart = false;
        var ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        var depth = 0f;
        var hit = ray.GetPoint(depth);
        if (UICamera.currentTouchID == -1 || UICamera.currentTouchID == 0)
        {
            if (!mIsDragging)
            {
                mIsDragging = true;
                mDragPosition = hit;
            }
            else
            {
                // Offset from the finger to the press point; it has positive x when the finger has
                // moved left.
                var offerset = mDragStartPosition - hit;
                var pos = IsCanDrag(offerset);

                if (pos != Vector3.zero)
                {
                    // On a reversal the segment and timer restart at this point, so the release
                    // offset and speed count only the last direction.
                    if (IsChangeDragDir(hit))
                    {
                        SetDragFlag(mIsDragging, hit);
                    }
                    UpdateDragPos(pos);
                }
            }
        }
    }

    protected virtual void UpdateDragPos(Vector3 pos)
    {
        mTrans.position = pos;
    }

    /// <summary>
    /// Returns true on a reversal along the paging axis and clears the tracking. Same-direction
    /// moves keep the recorded point, so the finger must come back past it by _minDragDistance.
    /// Example: with a point at x 100 and a step of 5, x 85 gives a step of 15 with the same sign,
    /// while x 115 gives -15, a reversal.
    /// </summary>
    private bool IsChangeDragDir(Vector3 curPos)
    {
        if (_lastDragPos == Vector3.zero)
        {
            _lastDragPos = curPos;
            _moveStep = Vector3.zero;
        }

        var newStep = _lastDragPos - curPos;
        var checkVal = IsChangeDirCheack(_moveStep, newStep);
        if (checkVal == 2)
        {
            _moveStep = newStep;
            _lastDragPos = curPos;
        }
        if (checkVal == -1)
        {
            _lastDragPos = Vector3.zero;
            _moveStep = Vector3.zero;
        }

        return checkVal == -1;
    }

    /// <summary>
    /// 0 means the step is too small or empty, 2 means there is no previous step yet, 1 means the
    /// same direction, and -1 means a reversal. -1 occurs when the signs of the two steps differ.
    /// </summary>
    private int IsChangeDirCheack(Vector3 oldStep, Vector3 newStep)
    {
        if (newStep == Vector3.zero)
        {
            return 0;
        }

        if (oldStep == Vector3.zero)
        {
            return 2;
        }

        if (IsHorizontal)
        {
            var checkVal = Mathf.Abs(newStep.x);
            if (checkVal < _minDragDistance.x)
            {
                return 0;
            }

            var isChangeDirX = oldStep.x < 0 && newStep.x > 0 || oldStep.x > 0 && newStep.x < 0;
            return isChangeDirX ? -1 : 1;
        }
        else
        {
            var checkVal = Mathf.Abs(newStep.y);
            if (checkVal < _minDragDistance.y)
            {
                return 0;
            }
            var isChangeDirY = oldStep.y < 0 && newStep.y > 0 || oldStep.y > 0 && newStep.y < 0;
            return isChangeDirY ? -1 : 1;
        }
    }

    //是否已到第一张
    private bool IsTopPage()
    {
        // True once the view is at or before the first page: x at or above 0 horizontally, y at or
        // below 0 vertically.
        return IsHorizontal ? transform.localPosition.x >= 0 : transform.localPosition.y <= 0;
    }

    #endregion 方向移动

    #region 惯性移动

    /// <summary>
    /// Called on release after a drag; the base version snaps the current position to a whole cell,
    /// and subclasses replace it with their own page choice.
    /// </summary>
    protected virtual void OnDropDrag(float deltaTime, Vector3 offerset)
    {
        SetPosition(mTrans.localPosition);
    }

    #endregion 惯性移动

    #endregion 手势

    #region 移动计算

    private void OnDragEvent()
    {
        // Both world points go through the helper into parent-local coordinates. The offset is the
        // segment start minus the release point, so a leftward swipe gives positive x.
        emptyTrans.position = mDragPosition;
        var curPos = emptyTrans.localPosition;

        emptyTrans.position = mDragStartPosition;
        var startPos = emptyTrans.localPosition;

        var offerset = curPos - startPos;
        // Time since the press or the last reversal; OnDropDrag is skipped when it is zero, so
        // subclasses never divide by zero.
        var t = Time.time - mCheckTime;

        if (t > 0f)
        {
            if (IsHorizontal)
            {
                mDeltaScroll.x = offerset.x < 0 ? -CellSize.x : CellSize.x;
                mDeltaScroll.y = 0f;
            }
            else
            {
                mDeltaScroll.x = 0f;
                mDeltaScroll.y = offerset.y < 0 ? -CellSize.y : CellSize.y;
            }
            OnDropDrag(t, offerset);
        }
    }

    //把点击发给离点击点最近的一张page
    private void OnClickEvent()
    {
        // Only active PageItems are returned, so culled pages can't take the click.
        var pageItems = GetComponentsInChildren<PageItem>();
        PageItem targetItem = null;

        var ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        var depth = 0f;
        var wordPosition = ray.GetPoint(depth);
        // X and Y are taken from the touch point, so the nearest item is the one closest in world
        // distance to where the user pressed.
        Vector3 checkPos = new Vector3(wordPosition.x, wordPosition.y, mTrans.position.z);
        for (int i = 0; i < pageItems.Length; i++)
        {
            PageItem uip = pageItems[i];
            if (targetItem == null)
            {
                targetItem = uip;
                continue;
            }

            float curDistance = Vector3.Distance(checkPos, uip.transform.position);
            float targDistance = Vector3.Distance(checkPos, targetItem.transform.position);

            if (curDistance < targDistance)
            {
                targetItem = uip;
            }
        }

        if (targetItem != null)
        {
            targetItem.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Returns the world position that makes the pager follow the finger on its axis, keeping the
    /// other axes, or Vector3.zero when blocked. Moves are blocked when they go before the first
    /// page, past the last page, or onto a page at or past _maxDragPageId; the last case also
    /// raises Evt_MaxDragLimit once per latch.
    /// </summary>
    protected Vector3 IsCanDrag(Vector3 offerset)
    {
        var pos = Vector3.zero;
        var checkStartPos = mStartPosition - offerset;

        if (IsHorizontal)
        {
            if ((IsTopPage() && offerset.x <= 0) || (curPageId >= totolePage - 1 && offerset.x >= 0))
            {
                return pos;
            }

            if (curPageId + 1 >= _maxDragPageId && offerset.x >= 0)
            {
                if (!_isTriggerCantDrag)
                {
                    OnChanged(Evt_MaxDragLimit);
                    _isTriggerCantDrag = true;
                }

                return pos;
            }

            pos = new Vector3(checkStartPos.x, mTrans.position.y, mTrans.position.z);
        }
        else
        {
            if ((IsTopPage() && offerset.y >= 0) || (curPageId >= totolePage - 1 && offerset.y <= 0))
            {
                return pos;
            }

            if (curPageId + 1 >= _maxDragPageId && offerset.y <= 0)
            {
                if (!_isTriggerCantDrag)
                {
                    OnChanged(Evt_MaxDragLimit);
                    _isTriggerCantDrag = true;
                }

                return pos;
            }

            pos = new Vector3(mTrans.position.x, checkStartPos.y, mTrans.position.z);
        }
        return pos;
    }

    /// <summary>
    /// Clamps the target to the content, rounds it to the nearest whole cell and tweens there in
    /// 0.2 s.
    /// </summary>
    private void SetPosition(Vector3 pos)
    {
        //水平滑动
        if (IsHorizontal)
        {
            if (pos.x > 0)
            {
                pos.x = 0;
            }

            var maxPos = TotleSize.x < WindowSize.x ? 0 : TotleSize.x - WindowSize.x;
            if (pos.x < -maxPos)
            {
                pos.x = -maxPos;
            }

            // C# % keeps the dividend's sign, so its absolute value is the distance past the last
            // whole cell. Example with cell 520: x -700 gives 180, under half a cell, so x becomes
            // -520; x -900 gives 380, so x becomes -900 + 380 - 520 = -1040.
            var offerset = Mathf.Abs(pos.x % CellSize.x);
            if (offerset != 0)
            {
                pos.x += offerset > CellSize.x / 2 ? offerset - CellSize.x : offerset;
            }
        }
        else
        {
            if (pos.y < 0)
            {
                pos.y = 0;
            }

            var maxPos = TotleSize.y < WindowSize.y ? 0 : TotleSize.y - WindowSize.y;
            if (pos.y > maxPos)
            {
                pos.y = maxPos;
            }

            // Here y is not negative. With cell 200, y 250 gives 50 and becomes 200, and y 350
            // gives 150 and becomes 400.
            var offerset = Mathf.Abs(pos.y % CellSize.y);
            if (offerset != 0)
            {
                pos.y -= offerset > CellSize.y / 2 ? offerset - CellSize.y : offerset;
            }
        }

        TweenPosition.Begin(gameObject, 0.2f, pos);
    }

    #endregion 移动计算

    #region 数据设置

    /// <summary>
    /// Resets page state and range for the new contents without moving the view; UpdateTable(true)
    /// refreshes at once without raising Evt_Change.
    /// </summary>
    public void SetDatas(PageData[] contents)
    {
        if (mContents != null)
        {
            mContents = null;
        }

        mContents = contents;

        totolePage = mContents == null ? 0 : mContents.Length;
        curPageId = -1;
        _tempPageId = curPageId;
        TopIndex = -1;

        //默认的滑动范围
        SetPageRange(0, totolePage);
        InitPageBar();
        InitPageArrow();

        SetBoxCollider();

        _isDirty = true;
        UpdateTable(true);
    }

    /// <summary>
    /// Replaces one page's data; an id outside the array stores nothing.
    /// </summary>
    public void SetData(int pageId, object content)
    {
        if (mContents == null)
        {
            return;
        }

        if (pageId >= 0 && pageId < mContents.Length)
        {
            mContents[pageId] = new PageData(pageId, content);
        }

        // Marks the view dirty when pageId is curPageId or one of its neighbours, keeping any
        // earlier dirty flag.
        _isDirty = _isDirty || (pageId >= curPageId - 1 && pageId <= curPageId + 1);
    }

    //设置滑动范围
    public void SetPageRange(int minIndex, int maxIndex)
    {
        // maxIndex is exclusive: SetPosRange receives maxIndex - 1 as the last reachable page.
        _minDragPageId = minIndex;
        _maxDragPageId = maxIndex;
        _isTriggerCantDrag = false;

        SetPosRange(minIndex, maxIndex - 1);
    }

    /// <summary>
    /// Turns inclusive page indices into position bounds for the current axis only. Horizontal
    /// positions are negative, so the last page gives the minimum: pages 0 to 3 with cell 520 give
    /// -1560 to 0.
    /// </summary>
    public void SetPosRange(int minIndex, int maxIndex)
    {
        if (IsHorizontal)
        {
            _minPos_H = new Vector3(-CellSize.x * maxIndex, 0, 0);
            _maxPos_H = new Vector3(-CellSize.x * minIndex, 0, 0);
        }
        else
        {
            _minPos_V = new Vector3(0, CellSize.y * minIndex, 0);
            _maxPos_V = new Vector3(0, CellSize.y * maxIndex, 0);
        }
    }

    public PageData GetData(int pageId)
    {
        if (pageId < 0 || pageId >= totolePage)
        {
            return null;
        }

        return mContents[pageId];
    }

    /// <summary>
    /// Sizes the collider to cover all pages with page 0 centred on the origin. Horizontally, 3
    /// pages of 520 give width 1560 and centre 520, spanning -260 to 1300; vertically the pages
    /// extend downward.
    /// </summary>
    private void SetBoxCollider()
    {
        BoxCollider boxCollider = collider as BoxCollider;
        if (IsHorizontal)
        {
            TotleSize.x = totolePage * CellSize.x;
            TotleSize.y = CellSize.y;

            boxCollider.size = new Vector3(TotleSize.x, TotleSize.y, 1);
            boxCollider.center = new Vector3(TotleSize.x / 2 - CellSize.x * 0.5f, 0, 0);
        }
        else
        {
            TotleSize.x = CellSize.x;
            TotleSize.y = totolePage * CellSize.y;

            boxCollider.size = new Vector3(TotleSize.x, TotleSize.y, 1);
            boxCollider.center = new Vector3(0, -TotleSize.y * 0.5f + CellSize.y * 0.5f, 0);
        }
    }

    #endregion 数据设置

    #region 数据刷新

    /// <summary>
    /// Called from Update outside a drag and from SetDatas; it returns early unless the page at the
    /// current position changed or the data is dirty.
    /// </summary>
    protected void UpdateTable(bool isInit = false)
    {
        int curTopIndex = GetTopIndex(transform.localPosition);

        if (!_isDirty && TopIndex == curTopIndex)
        {
            return;
        }

        TopIndex = Mathf.Abs(curTopIndex);
        curPageId = TopIndex;
        // Syncing _tempPageId ends the in-progress state that ToBefore and ToAfter wait on.
        _tempPageId = curPageId;

        UpdatePageArrow();
        UpdatePageProcessBar();

        _isTriggerCantDrag = false;
        if (!isInit)
        {
            OnChanged(Evt_Change);
        }

        ReshPageItems(curTopIndex);

        _isDirty = false;
    }

    #endregion 数据刷新

    #region 页面行为

    /// <summary>
    /// The int cast truncates, so the page advances only after a whole cell: with cell 520, x -1000
    /// gives page 1. The absolute value also maps positions before the first page to positive
    /// indices.
    /// </summary>
    private int GetTopIndex(Vector3 pos)
    {
        int index = 0;
        if (IsHorizontal)
        {
            index = -(int)(pos.x / CellSize.x);
        }
        else
        {
            index = (int)(pos.y / CellSize.y);
        }
        return Mathf.Abs(index);
    }

    /// <summary>
    /// Moves by +1 cell on the paging axis from the current page's position, clamped to the range;
    /// it is ignored while a move is in progress or when curPageId is 0 or -1.
    /// </summary>
    public void ToBefore()
    {
        if (curPageId != _tempPageId)
        {
            return;
        }

        if (curPageId <= 0)
        {
            return;
        }
        if (IsHorizontal)
        {
            var pos = new Vector3(CellSize.x, 0, 0);
            MoveTo(false, pos, true);
        }
        else
        {
            var pos = new Vector3(0, CellSize.y, 0);
            MoveTo(false, pos, true);
        }
    }

    /// <summary>
    /// Moves by -1 cell from the current page. It is ignored on the last page or while a move is in
    /// progress, and it raises Evt_MaxDragLimit on each call when the next page is outside the
    /// range.
    /// </summary>
    public void ToAfter()
    {
        if (curPageId + 1 >= totolePage)
        {
            return;
        }

        if (curPageId != _tempPageId)
        {
            return;
        }

        if (curPageId + 1 >= _maxDragPageId)
        {
            OnChanged(Evt_MaxDragLimit);
            return;
        }

        if (curPageId >= totolePage - 1)
        {
            return;
        }

        if (IsHorizontal)
        {
            var pos = new Vector3(-CellSize.x, 0, 0);
            MoveTo(false, pos, true);
        }
        else
        {
            var pos = new Vector3(0, -CellSize.y, 0);
            MoveTo(false, pos, true);
        }
    }

    /// <summary>
    /// Returns true once a move starts, not when it ends; curPageId changes later through
    /// UpdateTable. Ids below _minDragPageId are not rejected here, and GetTargetPos clamps them to
    /// the range's first page.
    /// </summary>
    public bool ToPage(int pageId, bool useTween = false)
    {
        if (pageId < 0 || pageId >= totolePage)
        {
            return false;
        }

        if (pageId >= _maxDragPageId)
        {
            OnChanged(Evt_MaxDragLimit);
            return false;
        }

        if (IsHorizontal)
        {
            MoveTo(true, GetPageOfferset(pageId), useTween);
        }
        else
        {
            MoveTo(true, GetPageOfferset(pageId), useTween);
        }

        return true;
    }

    /// <summary>
    /// View position that shows pageId; GetTopIndex inverts it.
    /// </summary>
    private Vector3 GetPageOfferset(int pageId)
    {
        if (IsHorizontal)
        {
            return new Vector3(-CellSize.x * pageId, 0, 0);
        }
        else
        {
            return new Vector3(0, CellSize.y * pageId, 0);
        }
    }

    #endregion 页面行为

    //TableView细节：
    //TableView基于Page的view的复用， 它至少有三个page在屏幕上，
    //一个显示当前数据，一个和一张显示上一张数据，一张显示下一张数。
    protected void ReshPageItems(int pageIndex)
    {
        //更新pageIndex左右的两个View的内容
        for (int i = pageIndex - 1; i <= pageIndex + 1; i++)
        {
            if (i < 0)
            {
                continue;
            }

            if (i > totolePage - 1)
            {
                continue;
            }
            var info = mContents[i];
            UpdatePageItem(info.Data, i);
        }

        //把不在Top三个之内的View内容释放掉
        CullPageItems(pageIndex);
    }

    //更新item ,显示新一轮数据
    private void UpdatePageItem(object pData, int i)
    {
        PageItem pageItem = GetPageItem(i);
        GameObject go = pageItem.gameObject;
        NGUITools.SetActive(go, true);
        var pos = Vector3.zero;

        // Slots advance one cell along +x or -y per page, the opposite of the view's offset for
        // that page, so the shown page lands at the pager's origin.
        if (IsHorizontal)
        {
            pos = new Vector3(i * CellSize.x, 0, 0);
        }
        else
        {
            pos = new Vector3(0, -i * CellSize.y, 0);
        }
        go.transform.localPosition = pos;
        go.name = "Page_" + i;
        pageItem.InitPage(this, i);
        pageItem.SetData(pData);
    }

    public PageItem FindPageItem(int pageId)
    {
        PageItem item = null;
        var pages = GetComponentsInChildren<PageItem>();
        foreach (var page in pages)
        {
            if (page != null && page.PageId == pageId)
            {
                item = page;
                break;
            }
        }
        return item;
    }

    private PageItem GetPageItem(int id)
    {
        PageItem item = null;
        if (_pageItemPool.ContainsKey(id))
        {
            item = _pageItemPool[id] as PageItem;
        }
        else
        {
            var clone = NGUITools.AddChild(gameObject, prefab.gameObject);
            item = clone.GetComponent<PageItem>();
            _pageItemPool.Add(id, item);
        }
        return item;
    }

    private void CullPageItems(int centerPageId)
    {
        foreach (var pageItem in _pageItemPool.Values)
        {
            var _pageId = pageItem.PageId;
            // Deactivates items whose reported page id lies outside the current page ±1 or outside
            // the page count.
            var isCull = _pageId < 0 || _pageId > totolePage || _pageId < centerPageId - 1 || _pageId > centerPageId + 1;
            if (isCull)
            {
                CullPageItem(pageItem);
            }
        }
    }

    private void CullPageItem(PageItem item)
    {
        if (item == null)
        {
            return;
        }

        NGUITools.SetActive(item.gameObject, false);
    }

    /// <summary>
    /// Tweens to the clamped target in 0.4 s or a near-instant 0.01 s, and records the target's
    /// page in _tempPageId.
    /// </summary>
    private void MoveTo(bool isAbsolute, Vector3 pos, bool useTween = true)
    {
        var targetPos = GetTargetPos(isAbsolute, pos);
        if (useTween)
        {
            _posTween = TweenPosition.Begin(gameObject, 0.4f, targetPos);
        }
        else
        {
            _posTween = TweenPosition.Begin(gameObject, 0.01f, targetPos);
        }
        _tempPageId = GetTopIndex(targetPos);
    }

    private Vector3 GetTargetPos(bool isAbsolute, Vector3 pos)
    {
        // Relative moves add pos to the current page's offset, and the result is clamped to the
        // SetPosRange bounds. Example: after SetPageRange(2, 6) with cell 520 the bounds are -2600
        // to -1040, so ToPage(0) targets x 0, which is clamped to -1040, page 2.
        var targetPos = isAbsolute ? pos : GetPageOfferset(curPageId) + pos;
        if (IsHorizontal)
        {
            if (targetPos.x < _minPos_H.x)
            {
                targetPos.x = _minPos_H.x;
            }
            else if (targetPos.x > _maxPos_H.x)
            {
                targetPos.x = _maxPos_H.x;
            }
        }
        else
        {
            if (targetPos.y < _minPos_V.y)
            {
                targetPos.y = _minPos_V.y;
            }
            else if (targetPos.y > _maxPos_V.y)
            {
                targetPos.y = _maxPos_V.y;
            }
        }

        return targetPos;
    }

    #region UIControl

    public void InitPageBar()
    {
        if (mPageProcessBar == null)
        {
            return;
        }
        mPageProcessBar.Init(0, totolePage);
    }

    public void UpdatePageProcessBar()
    {
        if (mPageProcessBar == null)
        {
            return;
        }
        mPageProcessBar.SetCurValue(curPageId < 0 ? 0 : curPageId);
    }

    public void InitPageArrow()
    {
        if (mPageArrow == null)
        {
            return;
        }
        mPageArrow.Init(0, 0, totolePage);
    }

    public void UpdatePageArrow()
    {
        if (mPageArrow == null)
        {
            return;
        }
        mPageArrow.SetCurValue(curPageId < 0 ? 0 : curPageId);
    }

    #endregion UIControl
}
