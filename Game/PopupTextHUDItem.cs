/*
 * Shows floating text for damage, absorb, energy and status events on a character. All instances
 * share one static pool of text objects: the first item created fills it with 25 inactive copies
 * under itself. Popup takes one from the front, or instantiates a new one if the pool is empty,
 * and completion deactivates it and appends it back. _popupItemCount tracks live items, so the
 * pool is built when the first item appears and released when the count returns to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupTextHUDItem : AbstractHUDItem
{
  /// <summary>
  /// Shared by every instance; holds the inactive, reusable texts.
  /// </summary>
  protected static List<PopupTextItem> textList = new List<PopupTextItem>();
  private const int ItemNum_PopupText = 25;
  protected static GameObject popupTextPrefab;
  /// <summary>
  /// Number of live PopupTextHUDItems; incremented in OnCreate and decremented in OnHUDItemDestroy.
  /// </summary>
  protected static int _popupItemCount;
  public CharacterCampType campType;

  public void InitPopupTextRes()
  {
    if ((UnityEngine.Object) PopupTextHUDItem.popupTextPrefab == (UnityEngine.Object) null)
      PopupTextHUDItem.popupTextPrefab = Resources.Load("popup_text_item") as GameObject;
    for (int index = 0; index < ItemNum_PopupText; ++index)
    {
      // Pooled copies are parented under this first item, which is why OnHUDItemDestroy drops
      // texts parented here from the pool.
      GameObject gameObject = UnityEngine.Object.Instantiate((UnityEngine.Object) PopupTextHUDItem.popupTextPrefab) as GameObject;
      gameObject.transform.parent = this.gameObject.transform;
      gameObject.transform.localScale = Vector3.one;
      gameObject.transform.localPosition = Vector3.zero;
      PopupTextItem popupTextItem = SteinGeneralUtils.EnsureComponent<PopupTextItem>(gameObject);
      NGUITools.SetActive(gameObject, false);
      PopupTextHUDItem.textList.Add(popupTextItem);
    }
  }

  public void ReleasePopupTextRes()
  {
    foreach (PopupTextItem popupTextItem in PopupTextHUDItem.textList)
      UnityEngine.Object.Destroy((UnityEngine.Object) popupTextItem);
    PopupTextHUDItem.textList.Clear();
  }

  public override void OnCreate(ASteinCharacterBase character)
  {
    this.campType = character.campType;
    if (PopupTextHUDItem._popupItemCount == 0)
      this.InitPopupTextRes();
    ++PopupTextHUDItem._popupItemCount;
  }

  private static PopupTextItem CreateText(GameObject item)
  {
    // When the pool is empty a new text is created for this item; it joins the pool once its popup
    // completes, so the pool can grow past 25.
    if (PopupTextHUDItem.textList.Count <= 0)
    {
      GameObject gameObject = UnityEngine.Object.Instantiate((UnityEngine.Object) PopupTextHUDItem.popupTextPrefab) as GameObject;
      gameObject.transform.parent = item.transform;
      gameObject.transform.localScale = Vector3.one;
      gameObject.transform.localPosition = Vector3.zero;
      return SteinGeneralUtils.EnsureComponent<PopupTextItem>(gameObject);
    }
    // Reused texts move under the requesting item and are reactivated before being handed out.
    PopupTextItem textItem = PopupTextHUDItem.textList[0];
    textItem.transform.parent = item.transform;
    textItem.transform.localScale = Vector3.one;
    textItem.transform.localPosition = Vector3.zero;
    NGUITools.SetActive(textItem.gameObject, true);
    PopupTextHUDItem.textList.RemoveAt(0);
    return textItem;
  }

  private static void DestroyText(PopupTextItem toDestory)
  {
    NGUITools.SetActive(toDestory.gameObject, false);
    PopupTextHUDItem.textList.Add(toDestory);
  }

  public void Popup(SteinCharacterModelEventType type, int value, CharacterCampType campType)
  {
    PopupTextItem textItem = PopupTextHUDItem.CreateText(this.gameObject);
    textItem.Setup(type, campType);
    textItem.SetTextValue(type, value);
    // The handler is detached on completion so a reused text does not also call back into this
    // item.
    textItem.OnPopupComplete += new PopupTextItem.OnPopupCompleteDele(this.HandleOnPopupComplete);
    textItem.StartPop();
  }

  private void HandleOnPopupComplete(PopupTextItem item)
  {
    item.OnPopupComplete -= new PopupTextItem.OnPopupCompleteDele(this.HandleOnPopupComplete);
    PopupTextHUDItem.DestroyText(item);
  }

  public override void OnHUDItemDestroy()
  {
    // The shared pool is released only when the last popup item is destroyed.
    // Pooled texts parented under this item go with it, so they leave the pool now.
    Transform ownTransform = this.gameObject.transform;
    PopupTextHUDItem.textList.RemoveAll(text => text.transform.parent == ownTransform);
    --PopupTextHUDItem._popupItemCount;
    if (PopupTextHUDItem._popupItemCount != 0)
      return;
    this.ReleasePopupTextRes();
  }

  public override void OnCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param)
  {
    switch (eventType)
    {
      case SteinCharacterModelEventType.PopDamage:
      case SteinCharacterModelEventType.PopCritDamage:
      case SteinCharacterModelEventType.PopAbsorb:
      case SteinCharacterModelEventType.PopEnergyRecover:
        // For these events param must be a boxed int; zero or negative amounts show nothing, so 0
        // damage is not popped.
        int num1 = (int) param;
        if (num1 <= 0)
          break;
        this.Popup(eventType, num1, this.campType);
        break;
      case SteinCharacterModelEventType.Miss:
      case SteinCharacterModelEventType.Silence:
      case SteinCharacterModelEventType.Immune:
      case SteinCharacterModelEventType.MagicImmune:
      case SteinCharacterModelEventType.PhysicalImmune:
      case SteinCharacterModelEventType.SlowDown:
      case SteinCharacterModelEventType.SpeedUp:
      case SteinCharacterModelEventType.ArmorUpgrade:
      case SteinCharacterModelEventType.ArmorReduced:
      case SteinCharacterModelEventType.AttackUpgrade:
      case SteinCharacterModelEventType.AttackReduced:
      case SteinCharacterModelEventType.MultipleCasting:
      case SteinCharacterModelEventType.KillReward:
        // Status events pop regardless of the value, which is still read from param as an int.
        int num2 = (int) param;
        this.Popup(eventType, num2, this.campType);
        break;
    }
  }
}
