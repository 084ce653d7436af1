/*
 * Reads the DynamicUIData entries on this object, builds a wrapper widget for each bound entry
 * whose type has one, and reports each handled entry to the owner through OnAutoWidgetAssebled.
 * The wrappers are kept in one list, which FindWidget searches and Release walks to release them
 * all and then empty the list. AssembleWidget has to run before FindWidget can find any of its
 * wrappers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds wrapper widgets from the DynamicUIData on this object and releases them together.
/// </summary>
public class SteinUIWidgetContainer : MonoBehaviour
{
    /// <summary>
    /// Holds wrappers from both AssembleWidget and AddWidget, in the order they were added.
    /// </summary>
    protected List<ASteinUIWidgetBase> widgetList = new List<ASteinUIWidgetBase>();

    /// <summary>
    /// Appends to widgetList without clearing it, so a second call without Release in between keeps
    /// the wrappers from both calls.
    /// </summary>
    public virtual void AssembleWidget(WidgetOwner callTarget)
    {
        DynamicUIData data = GetComponent<DynamicUIData>();

        // Without a DynamicUIData component, nothing is built and the owner gets no callback.
        if (data != null)
        {
            foreach (var widgetData in data.widgetList)
            {
                // Entries with no bound widget get no wrapper and no callback.
                if (widgetData.widget == null)
                {
                    continue;
                }

                ASteinUIWidgetBase widgetCreated = null;

                // Each wrapper is built from the entry and the owner passed in as callTarget.
                switch (widgetData.type)
                {
                    case DynamicUIControlData.WidgetType.Button:
                        widgetCreated = new SUIButtonWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.Container:
                        widgetCreated = new SUIContainerWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.Lable:
                        widgetCreated = new SUILableWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.ProgressBar:
                        widgetCreated = new SUIProgressBarWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.FilledSprite:
                        widgetCreated = new SUIFilledSpriteWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.Toggle:
                        widgetCreated = new SUIToggleWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.PopupList:
                        widgetCreated = new SUIPopupListWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.TextInput:
                        widgetCreated = new SUIInputWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.Sprite:
                        widgetCreated = new SUISpriteWidget(widgetData, callTarget);
                        break;
                    case DynamicUIControlData.WidgetType.Character3D:
                        widgetCreated = new SUICharacterWidget(widgetData, callTarget);
                        break;
                    // Types with no case here leave widgetCreated null, so the owner gets null and
                    // nothing joins the list.
                    default:
                        break;
                }

                // Called for every handled entry, including types with no wrapper, where
                // widgetCreated is null.
                callTarget.OnAutoWidgetAssebled(widgetData.type, widgetCreated);

                if (widgetCreated != null)
                {
                    widgetList.Add(widgetCreated);
                }

            }
        }
    }

    /// <summary>
    /// Calls Release on each wrapper in list order, so wrappers from AssembleWidget and AddWidget
    /// are released alike.
    /// </summary>
    public virtual void Release()
    {
        foreach (var item in widgetList)
        {
            item.Release();
        }

        // Wrappers are not reused after Release; a new AssembleWidget builds fresh ones.
        widgetList.Clear();
    }

    /// <summary>
    /// Does not check for duplicates, so a widget added twice is released twice.
    /// </summary>
    public void AddWidget(ASteinUIWidgetBase widget)
    {
        widgetList.Add(widget);
    }

    /// <summary>
    /// Both the type and the name must match, and the name check is an exact, case-sensitive string
    /// comparison.
    /// </summary>
    public ASteinUIWidgetBase FindWidget(DynamicUIControlData.WidgetType type, string name)
    {
        // Returns the first match, or null if none matches.
        return widgetList.Find(X => X.WidgetType == type && X.name == name);
    }
}
