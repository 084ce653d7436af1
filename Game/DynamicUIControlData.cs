/*
 * Serializable description of one dynamic UI widget: its kind, the live object used at runtime,
 * and handler names given as strings at design time.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
[Serializable]
public class DynamicUIControlData
{

    public WidgetType type;

    public enum WidgetType:int
    {
        Button,
        Lable,
        Container,
       	ProgressBar,
		Toggle,
		FilledSprite,
		TextInput,
		PopupList,
		Sprite,
       Character3D,
        ARROW,
        DRAGPANEL,
        Root,
    }

    //Client runtime data
    public GameObject widget;


    //Client Design Time Data
    public string OnBtnClick;
    public string OnValueChange;
    public string OnPbDrageComplete;
    public string OnInputCommit;
}
