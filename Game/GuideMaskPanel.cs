using UnityEngine;

/// <summary>
/// Tutorial overlay: darkens the screen around a target and forwards events received on Mask_Center
/// to that target.
/// </summary>
public class GuideMaskPanel : MonoBehaviour {
	private Vector3 MaskSize = Vector3.zero;
	private bool _isUsesMask = false;
	public UISprite Mask;
	public GameObject Mask_Plane;
	public UIWidget Mask_Center;
    private UIForwardEvents _forwardEventAgent = null;

    /// <summary>
    /// 指定目标
    /// </summary>
    /// <param name='widget'>
    /// Widget.
    /// </param>
    public void SetUpTarget(GameObject widget) {
        if (_forwardEventAgent == null)
            _forwardEventAgent = NGUITools.AddMissingComponent<UIForwardEvents>(Mask_Center.gameObject);
        _forwardEventAgent.target = widget.gameObject;
    }
	
	/// <summary>
	/// Updates the position.
	/// </summary>
	/// <param name='center'>
	/// Center.
	/// </param>
	/// <param name='width'>
	/// Width.
	/// </param>
	/// <param name='height'>
	/// Height.
	/// </param>
    public void UpdatePos(Vector3 center, float width, float height){
		transform.position = center;
		// The panel always moves to the center, but the size is only applied while the mask is in
		// use.
		if(!_isUsesMask) {
			return;
		}
        Mask_Center.width = (int)width;
        Mask_Center.height = (int)height;
		// The plane scales by a tenth on x and z: width 200 and height 100 give scale (20, 0, 10).
		MaskSize.x = width / 10.0f;
		MaskSize.z = height / 10.0f;
		Mask_Plane.transform.localScale = MaskSize;
	}
	
	/// <summary>
	/// Updates the mask status.
	/// use blackMask:单纯_mask.alpha = 0.8f
	/// unuse BlcakMask:_mask.alpha = 0.1f
	/// </summary>
	/// <param name='useMask'>
	/// If set to <c>true</c> use mask.
	/// </param>
	/// <param name='isBlackMask'>
	/// use mask color
	/// </param>
	public void SetMaskEnable(bool useMask, bool isBlackMask) {
		_isUsesMask = useMask;
		// The alpha is set even when the mask is being hidden.
		Mask.alpha = isBlackMask ? 0.8f : 0.1f;
		NGUITools.SetActive(Mask.gameObject, useMask);
	}
}
