/*
 * Syncs the attached popup list with Localization: it lists the known languages, selects the
 * current one and applies later picks.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.knownLanguages != null)
		{
			// Clears the list first so it shows only known languages; the list is left untouched
			// when none are known.
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}

        EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange()
	{
		Localization.language = UIPopupList.current.value;
	}
}
