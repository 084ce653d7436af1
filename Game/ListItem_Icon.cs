/*
 * Shows an icon whose id is given as int content; other content is ignored.
 */
using UnityEngine;

[RequireComponent(typeof(UIIcon))]
public class ListItem_Icon : ASUIItemBase
{
	public UIIcon icon;

	public override void SetContentImpl(object content)
	{
		if ( content is int )
		{
			icon.IconID = (int)content;
		}
	}
}
