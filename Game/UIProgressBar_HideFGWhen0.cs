/*
 * Progress bar that deactivates its foreground object whenever value is zero.
 */
using UnityEngine;

public class UIProgressBar_HideFGWhen0 : UIProgressBar {
	public override void ForceUpdate ()
	{
		base.ForceUpdate ();
		NGUITools.SetActive(mFG.gameObject,value != 0);
	}
}
