/*
 * Keeps a drag box inside limits measured from an anchor box. Start turns off the anchor collider
 * and places the drag box at InitOffset. After that, each LateUpdate reads the drag box's offset
 * from the anchor's center, clamps it to MinOffset–MaxOffset, and writes it back. In diagonal mode
 * one axis is clamped and the other is derived by GetOtherOfferset, so the box moves along a line
 * from InitOffset toward a corner. A zero MaxOffset turns all clamping off.
 */
using UnityEngine;

/// <summary>
/// 拖放锚点工具，用于限定拖放范围，不要使用UIpanel的锚点，否则机制过于复杂而没有必要
/// 提供对话框边沿点和内框可拖放框，限定范围
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class UIDragAnchor : MonoBehaviour {

	/// <summary>
	/// 锚点BOX，外框
	/// </summary>
    public BoxCollider AnchorBox;
	/// <summary>
	/// 拖动框，可在Box范围内移动拖动框，锚点限定可拖动范围
	/// </summary>
    public BoxCollider DragBox;
	
    /// <summary>
    /// Starting local position of the drag box, and the origin that diagonal ratios are measured
    /// from.
    /// </summary>
    public Vector3 InitOffset = Vector3.zero;
	
    /// <summary>
    /// Lowest allowed offset on each axis, measured from the anchor box's center.
    /// </summary>
    public Vector3 MinOffset = Vector3.zero;
	
    /// <summary>
    /// Highest allowed offset on each axis; if it is all zeros, LateUpdate does nothing.
    /// </summary>
    public Vector3 MaxOffset = Vector3.zero;
	
    /// <summary>
    /// When true, the box moves on one line, with one axis computed from the other.
    /// </summary>
    public bool IsDiagonal = false;
	
    /// <summary>
    /// In diagonal mode, picks X (true) or Y (false) as the axis the user drives.
    /// </summary>
    public bool IsPriorityX = false;
	
    /// <summary>
    /// The last clamped offset, so frames where nothing moved skip the clamping.
    /// </summary>
    private Vector3 _lastOfferset = Vector3.zero;
	
    void Start()
    {
        AnchorBox.enabled = false;
        AnchorBox.isTrigger = true;

        DragBox.isTrigger = true;
        DragBox.transform.localPosition = InitOffset;
    }

    void LateUpdate()
    {
        if (AnchorBox == null || DragBox == null)
        {
            return;
        }
        // With no maximum set, the drag box moves freely.
        if (MaxOffset == Vector3.zero)
        {
            return;
        }

        // The drag box's collider center, written in the anchor box's frame.
        Vector3 tmpOffset = DragBox.transform.localPosition + DragBox.center - AnchorBox.center;
        if (_lastOfferset != tmpOffset)
        {
            // 拖动时不允许超出 Box 范围

            if (IsDiagonal)
            {
                if (IsPriorityX)
                {
                    tmpOffset.x = Mathf.Clamp(tmpOffset.x, MinOffset.x, MaxOffset.x);
                    // Y follows X in proportion. Example with InitOffset zero, MaxOffset (100,50)
                    // and x clamped to 40: the ratio is 0.4, so y is 20.
                    tmpOffset.y = GetOtherOfferset(IsPriorityX, tmpOffset.x);
                    tmpOffset.y = Mathf.Clamp(tmpOffset.y, MinOffset.y, MaxOffset.y);
                }



                if (IsPriorityX == false)
                {
                    tmpOffset.y = Mathf.Clamp(tmpOffset.y, MinOffset.y, MaxOffset.y);
                    tmpOffset.x = GetOtherOfferset(IsPriorityX, tmpOffset.y);
                    tmpOffset.x = Mathf.Clamp(tmpOffset.x, MinOffset.x, MaxOffset.x);
                }

            }
            else
            {
                tmpOffset.x = Mathf.Clamp(tmpOffset.x, MinOffset.x, MaxOffset.x);
                tmpOffset.y = Mathf.Clamp(tmpOffset.y, MinOffset.y, MaxOffset.y);
            }

            // Turns the clamped offset back into a local position for the drag box.
            DragBox.transform.localPosition = tmpOffset - DragBox.center + AnchorBox.center;
            _lastOfferset = tmpOffset;
        }
    }

    /// <summary>
	/// 斜向移动锚点限定，保证斜向的移动按照两个坐标轴最长的处理
	/// </summary>
	/// <returns>
	/// The other offerset.
	/// </returns>
	/// <param name='isPriorityX'>
	/// 限定函数的自变量
	/// </param>
	/// <param name='offerset'>
	/// 限定函数的自变量当前值
	/// </param>
	float GetOtherOfferset(bool isPriorityX,float offerset)
	{
		//自变量为X
		if(isPriorityX)
		{
			//横向最大值，一定注意如果需要超过锚点则必须在坐标轴上进行，否则锚点限定会失效
			float xMaxValue = (offerset-InitOffset.x>0?MaxOffset.x:MinOffset.x)-InitOffset.x;
			//当前比例
			float tmpRate = xMaxValue ==0? 0:(offerset-InitOffset.x)/xMaxValue;
			
			// The Y limit is taken on the same side (max or min) as the X movement.
			float yMaxValue = (offerset-InitOffset.x>0?MaxOffset.y:MinOffset.y)-InitOffset.y;
			
			// A zero ratio, or a zero range on the driving axis, gives the matching InitOffset
			// value.
			return (tmpRate ==0? 0:yMaxValue*tmpRate)+InitOffset.y;
		}
		else
		{
			float tmpYMaxValue = (offerset-InitOffset.y>0?MaxOffset.y:MinOffset.y)-InitOffset.y;
			float tmpYRate = tmpYMaxValue ==0? 0:(offerset-InitOffset.y)/tmpYMaxValue;

			float tmpXMaxValue = (offerset-InitOffset.y>0?MaxOffset.x:MinOffset.x)-InitOffset.x;

			// Mirrors the X branch with the axes swapped.
			return (tmpYRate ==0? 0:tmpXMaxValue*tmpYRate)+InitOffset.x;	
		}
	}
}
