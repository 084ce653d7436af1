/*
 * Keeps a guide pointer, and optionally a mask cut-out, over a target widget. Setup must be called
 * after UseMask and IsBalckMask are set. It finds the GuideMaskPanel above the pointer sprite,
 * points it at the target, finds the target's collider and records its size. Each frame, UpdatePos
 * projects the collider's bounds centre through targetCamera to the screen and back through the
 * guide UI camera. It then moves the pointer and refreshes the mask only when the centre or size
 * has changed.
 */
using UnityEngine;

public abstract class PointerPosUpdaterBase
{
    protected UISprite _pointerSprite;
    protected Transform _pointerTransform;

    protected ASteinUIWidgetBase _targetWidget;
    protected Transform _targetWidgetTranform;

    public bool UseMask = false;
    protected GuideMaskPanel _maskPanel;

    protected Collider _centerBox;
    protected Bounds _centerBounds;

    /// <summary>
    /// 图片相对目标物体的位置偏移
    /// </summary>
    public Vector3 OffereSet = Vector3.zero;
    public bool IsBalckMask = true;

    protected Vector3 _centerPos = Vector3.zero;
    protected Vector3 TargetSize = Vector3.zero;

    protected virtual Camera targetCamera
    {
        get
        {
            return SteinGUIManager.GetInstance().front2DDisplayer.UICamera;
        }
    }
    public void Setup(Transform trans, UISprite pointerSprite, ASteinUIWidgetBase pointerTargetWidget)
    {
        _pointerSprite = pointerSprite;
        // A null transform falls back to the sprite's own transform.
        _pointerTransform = (trans == null) ? _pointerSprite.transform : trans;
        _targetWidget = pointerTargetWidget;
        _targetWidgetTranform = _targetWidget.gameObject.transform;

        //打开遮罩
        _maskPanel = NGUITools.FindInParents<GuideMaskPanel>(_pointerSprite.gameObject);
        _maskPanel.SetUpTarget(_targetWidgetTranform.gameObject);
        _maskPanel.SetMaskEnable(UseMask, IsBalckMask);

        //获取centerbox
        _centerBox = null;
        UpdateBox();

        //计算选择部分尺寸
        TargetSize = InitTargetSize();

        // Reset to zero so the first UpdatePos with a non-zero centre pushes a mask update.
        _centerPos = Vector3.zero;
    }

    public void UpdatePos()
    {
        if (_targetWidgetTranform == null)
        {
            return;
        }

        //获取boundary，不改变则不重新传值，用来计算坐标
        UpdateBox();

        //计算图片中心坐标
        Vector3 scrPoint = targetCamera.WorldToScreenPoint(_centerBounds.center);

        Vector3 worldCenter = SteinGUIManager.GetInstance().guideDisplayer.UICamera.ScreenToWorldPoint(scrPoint);
        // z is set to zero so the pointer sits on the guide UI plane.
        worldCenter.z = 0;

        _pointerTransform.position = worldCenter;

        if (UseMask)
        {
            // Size is recomputed each frame only when masking, since only the mask uses it.
            Vector3 targetsize = InitTargetSize();

            //若中心实际位置有变化，则需要更新mask panel坐标
            if (worldCenter != _centerPos || TargetSize != targetsize)
            {
                _centerPos = worldCenter;
                TargetSize = targetsize;
                UpdateMaskPanel(worldCenter, targetsize);
            }
        }
    }

	protected void UpdateBox()
	{
		if (_maskPanel == null)
		{
			return;
		}

		if (_centerBox == null)
		{
			// The collider is looked up once, BoxCollider first and then CapsuleCollider, on the
			// target or its parents, and then cached; the bounds are read again on every call.
			_centerBox = NGUITools.FindInParents<BoxCollider>(_targetWidgetTranform.gameObject);
			if (_centerBox == null)
			{
				_centerBox = NGUITools.FindInParents<CapsuleCollider>(_targetWidgetTranform.gameObject);
			}
		}

		_centerBounds = _centerBox.bounds;
	}

    /// <summary>
    /// 计算初始尺寸
    /// </summary>
    /// <returns></returns>
    Vector3 InitTargetSize()
    {
        Vector3 startPos = targetCamera.WorldToScreenPoint(_centerBounds.min);
        startPos = SteinGUIManager.GetInstance().guideDisplayer.UICamera.ScreenToWorldPoint(startPos);
        startPos = _maskPanel.gameObject.transform.InverseTransformPoint(startPos);

        Vector3 endPos = targetCamera.WorldToScreenPoint(_centerBounds.max);
        endPos = SteinGUIManager.GetInstance().guideDisplayer.UICamera.ScreenToWorldPoint(endPos);
        endPos = _maskPanel.gameObject.transform.InverseTransformPoint(endPos);

        // Uses absolute differences because projection can swap min and max: local min (100,50)
        // and max (20,150) give a size of (80,100).
        float sizex = (endPos.x > startPos.x) ? (endPos.x - startPos.x) : (startPos.x - endPos.x);
        float sizey = (endPos.y > startPos.y) ? (endPos.y - startPos.y) : (startPos.y - endPos.y);

        Vector3 outSize = new Vector3(sizex, sizey, 0);

        return outSize;
    }

    protected void UpdateMaskPanel(Vector3 center, Vector3 size)
    {
        if (_maskPanel == null)
        {
            return;
        }
        _maskPanel.UpdatePos(center, size.x, size.y);
    }
}
