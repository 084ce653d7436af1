/*
 * Base class for the fading tooltips. OnOpen runs Start once, on the first non-null parameter, so
 * the transform, widget list and camera are cached before the subclass's SetTipData. SetTipData
 * sets mPos, mSize and mTarget and calls AutoAdjustPos. Update then moves the current alpha toward
 * mTarget, and while it differs it also scales and shifts the tip. AutoAdjustPos turns a screen
 * position into a local position that keeps the tip on screen and moves it to the chosen pivot.
 */
using UnityEngine;
using System;


public abstract class UITipBase : AStein2DUIBase
{
	#region members
	public Camera uiCamera;
	public float appearSpeed = 10f; // Alpha appear/disappear speed
	public bool scalingTransitions = true; // Whether the tooltip will shrink as it fades out

	public UILabel text;
	public UISprite background;
	/// <summary>
	/// While false, Update jumps mCurrent straight to mTarget instead of easing.
	/// </summary>
	bool posTransitions = false;    // Whether there are any position transitions currently in place

	protected Transform mTrans;       // Cached transform
	protected float mTarget = 0f;     // Target alpha
	protected float mCurrent = 0f;    // Current alpha
	protected Vector3 mPos;           // Mouse position on the screen
	protected Vector3 mSize = Vector3.zero;           // tooltip Size
	protected UIWidget[] mWidgets;    // All widgets on the tooltip
	bool isStart = false;

	#endregion

	#region interface
	/// <summary>
	/// Compares the target, not the current alpha, so it is true throughout a fade-in.
	/// </summary>
	public bool isVisible
	{
		get { return mTarget == 1.0f; }
	}

	#endregion

	#region implement
	public override void OnOpen(object param)
	{
		if (param != null)
		{
			// A null param skips both initialisation and data, and only the base OnOpen runs.
			if (!isStart)
			{
				Start();
			}
			SetTipData(param);
		}

		base.OnOpen(param);
	}


	/// <summary>
	/// Start is called after this module add in agent
	/// </summary>
	protected virtual void Start()
	{
		mTrans = base.transform;
		// The widget list is captured once, so SetAlpha never reaches widgets added after Start.
		mWidgets = GetComponentsInChildren<UIWidget>();
		mPos = mTrans.localPosition;
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		SetAlpha(0.0f);
		isStart = true;
	}

	/// <summary>
	/// Update is called every frame.
	/// </summary>
	protected virtual void Update()
	{
		if (mCurrent != mTarget)
		{
			if (posTransitions)
			{
				// Eases a fraction of the gap each frame and snaps once within 0.001 so the loop
				// ends.
				mCurrent = Mathf.Lerp(mCurrent, mTarget, RealTime.deltaTime * appearSpeed);

				if (Mathf.Abs(mCurrent - mTarget) < 0.001f)
				{
					mCurrent = mTarget;
				}
			}
			else
			{
				mCurrent = mTarget;
			}

			// The alpha is squared, so mCurrent 0.5 shows as 0.25.
			SetAlpha(mCurrent * mCurrent);


			if (scalingTransitions)
			{
				// At mCurrent 0 the scale is 1.5 and the position is a quarter of the size left
				// and up from mPos; at 0.5 it is 1.25 and halfway; at 1 it is exactly mPos at
				// scale 1.
				Vector3 offset = mSize * 0.25f;
				offset.y = -offset.y;
				Vector3 bgScale = Vector3.one * (1.5f - mCurrent * 0.5f);
				Vector3 bgPos = Vector3.Lerp(mPos - offset, mPos, mCurrent);

				mTrans.localPosition = bgPos;
				mTrans.localScale = bgScale;
			}
		}
	}

	protected virtual void SetAlpha(float val)
	{
		for (int i = 0, imax = mWidgets.Length; i < imax; ++i)
		{
			UIWidget w = mWidgets[i];
			Color c = w.color;
			c.a = val;
			w.color = c;
		}
	}

	public abstract void SetTipData(System.Object tipData);

	/// <summary>
	/// 根据点击位置 计算弹出对话框的位置
	/// </summary>
	protected void AutoAdjustPos(UIWidget.Pivot targetPivot)
	{
		if (uiCamera != null)
		{
			// Screen position in percent (0-1)
			mPos.x = Mathf.Clamp01(mPos.x / Screen.width);
			mPos.y = Mathf.Clamp01(mPos.y / Screen.height);

			// mScale is pixels per local unit, so relSize is the tip's size as a screen fraction.
			// With mScale 1, screen 1920x1080 and tip 300x200, relSize is (0.156, 0.185), so x
			// 0.9375 clamps to 0.844.
			float mHalfHeight = uiCamera.orthographicSize / mTrans.parent.lossyScale.y;
			float mScale = Screen.height * 0.5f / mHalfHeight;
			Vector2 relSize = new Vector2(mScale * mSize.x / Screen.width, mScale * mSize.y / Screen.height);
			mPos.x = Mathf.Min(mPos.x, 1f - relSize.x);
			mPos.y = Mathf.Max(mPos.y, relSize.y);
			Vector3 pos = uiCamera.ViewportToWorldPoint(mPos);
			mTrans.position = pos;
			// Reads the result back in parent space and rounds it to whole units before the pivot
			// shift, which uses the background's width and height.
			mPos = mTrans.localPosition;
			mPos.x = Mathf.Round(mPos.x);
			mPos.y = Mathf.Round(mPos.y);

			mPos = GetPivotLocalPos(mPos, background.width, background.height, targetPivot);
			mTrans.localPosition = mPos;
		}
		else
		{
			// Without a camera the clamp works in pixels and the result is only shifted to
			// centre-origin coordinates in mPos, not applied to the transform.
			if (mPos.x + mSize.x > Screen.width)
			{
				mPos.x = Screen.width - mSize.x;
			}

			if (mPos.y - mSize.y < 0)
			{
				mPos.y = mSize.y;
			}
			mPos.x -= Screen.width * 0.5f;
			mPos.y -= Screen.height * 0.5f;
		}
	}

	/// <summary>
	/// 将一个以 Pivot.TopLeft 为锚点的屏幕坐标，替换成以 targetPivot 为锚点的屏幕坐标
	/// </summary>
	/// <param name="localPos"> 以 Pivot.TopLeft 为锚点的屏幕坐标 </param>
	public static Vector3 GetPivotLocalPos(Vector3 localPos, int w, int h, UIWidget.Pivot tarPivot)
	{
		// Local y grows upward, so bottom pivots raise y by h. Halves use integer division (w 101
		// gives 50). Center with 200x100 at (10,-20) gives (-90,30).
		Vector3 bgLocalPos = localPos;

		switch (tarPivot)
		{
			case UIWidget.Pivot.Top:
				bgLocalPos.x -= w / 2;
				break;
			case UIWidget.Pivot.TopLeft:
				break;
			case UIWidget.Pivot.TopRight:
				bgLocalPos.x -= w;
				break;
			case UIWidget.Pivot.Center:
				bgLocalPos.x -= w / 2;
				bgLocalPos.y += h / 2;
				break;
			case UIWidget.Pivot.Bottom:
				bgLocalPos.x -= w / 2;
				bgLocalPos.y += h;
				break;
			case UIWidget.Pivot.BottomLeft:
				bgLocalPos.y += h;
				break;
			case UIWidget.Pivot.BottomRight:
				bgLocalPos.x -= w;
				bgLocalPos.y += h;
				break;
			case UIWidget.Pivot.Left:
				bgLocalPos.y += h / 2;
				break;
			case UIWidget.Pivot.Right:
				bgLocalPos.x -= w;
				bgLocalPos.y += h / 2;
				break;
		}
		return bgLocalPos;
	}
	#endregion
}
