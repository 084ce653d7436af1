/*
 * Unity component whose public list of widget control data Unity serializes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicUIData : MonoBehaviour
{
	public List<DynamicUIControlData> widgetList;
}
