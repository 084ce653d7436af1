/*
 * Holds at most one HUD item per HUDType for a single character, instantiating items from
 * Resources by type and parenting them under itself. SetOwner subscribes to the character model's
 * events, and HandleOnSteinCharacterModelEvent forwards each event to every held item; Release
 * undoes both. SetOwner must come before items are created, since CreateItem passes the owner to
 * OnCreate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDContainer : MonoBehaviour
{
  private Dictionary<HUDType, AbstractHUDItem> itemTypeMap = new Dictionary<HUDType, AbstractHUDItem>();
  /// <summary>
  /// Resource paths loaded per type; only these two types have a prefab.
  /// </summary>
  private Dictionary<HUDType, string> prefabNameMap = new Dictionary<HUDType, string>() { { HUDType.HPBar, "hp_bar" }, { HUDType.PopupText, "popup_text_root" } };
  private Vector3 mountOffset = new Vector3(0.0f, 3f, 0.0f);
  private ASteinCharacterBase owner;

  /// <summary>
  /// Despite the name, each call instantiates a fresh copy of the resource and returns its
  /// AbstractHUDItem component, or null if nothing was instantiated.
  /// </summary>
  public AbstractHUDItem GetPrefab(HUDType hudType)
  {
    string empty = string.Empty;
    this.prefabNameMap.TryGetValue(hudType, out empty);
    GameObject original = UnityEngine.Object.Instantiate(Resources.Load(empty, typeof (GameObject))) as GameObject;
    if ((UnityEngine.Object) original != (UnityEngine.Object) null)
      return original.GetComponent<AbstractHUDItem>();
    return (AbstractHUDItem) null;
  }

  /// <summary>
  /// Creates the item on first use for a type, otherwise updates the existing one; data must match
  /// what the item's UpdateData expects, such as a float for the HP bar.
  /// </summary>
  public void SetHUD(HUDType hudType, object data)
  {
    AbstractHUDItem hudItem = (AbstractHUDItem) null;
    if (this.itemTypeMap.ContainsKey(hudType))
    {
      this.itemTypeMap.TryGetValue(hudType, out hudItem);
      hudItem.UpdateData(data);
    }
    else
    {
      hudItem = this.CreateItem(hudType);
      this.itemTypeMap.Add(hudType, hudItem);
      hudItem.type = hudType;
      hudItem.UpdateData(data);
      this.AddItem(hudItem);
    }
    this.ReLayout();
  }

  /// <summary>
  /// Like SetHUD but without data; an existing item is left unchanged.
  /// </summary>
  public void AddHUD(HUDType hudType)
  {
    AbstractHUDItem hudItem = (AbstractHUDItem) null;
    if (this.itemTypeMap.ContainsKey(hudType))
    {
      this.itemTypeMap.TryGetValue(hudType, out hudItem);
    }
    else
    {
      hudItem = this.CreateItem(hudType);
      this.itemTypeMap.Add(hudType, hudItem);
      hudItem.type = hudType;
      this.AddItem(hudItem);
    }
    this.ReLayout();
  }

  private AbstractHUDItem CreateItem(HUDType hudType)
  {
    AbstractHUDItem prefab = this.GetPrefab(hudType);
    // OnCreate runs before the item is registered, typed or parented under this container.
    prefab.OnCreate(this.owner);
    return prefab;
  }

  private void AddItem(AbstractHUDItem item)
  {
    item.transform.parent = this.transform;
    item.transform.localRotation = Quaternion.identity;
    item.transform.localScale = Vector3.one;
    item.ItemEvent += new AbstractHUDItem.ItemEventDelegate(this.HandleItemEvent);
  }

  private void HandleItemEvent(HUDType type, AbstractHUDItem item)
  {
  }

  public void RemoveHUD(HUDType hudType, bool doLayout = true)
  {
    AbstractHUDItem toDestroy = (AbstractHUDItem) null;
    this.itemTypeMap.TryGetValue(hudType, out toDestroy);
    if ((UnityEngine.Object) toDestroy != (UnityEngine.Object) null)
      this.RemoveItem(toDestroy);
    // The key is removed even when no item was stored.
    this.itemTypeMap.Remove(hudType);
    if (!doLayout)
      return;
    this.ReLayout();
  }

  private void RemoveItem(AbstractHUDItem item)
  {
    item.OnHUDItemDestroy();
    item.transform.parent = (Transform) null;
    item.ItemEvent -= new AbstractHUDItem.ItemEventDelegate(this.HandleItemEvent);
    UnityEngine.Object.Destroy((UnityEngine.Object) item.gameObject);
  }

  public void Clear()
  {
    // Keys are copied first because RemoveHUD deletes from the dictionary being iterated; layout
    // is skipped for each removal.
    foreach (HUDType key in new List<HUDType>(this.itemTypeMap.Keys))
      this.RemoveHUD(key, false);
  }

  public void Release()
  {
    this.Clear();
    this.owner.characterModel.OnSteinCharacterModelEvent -= new SteinCharacterModelEventDele(this.HandleOnSteinCharacterModelEvent);
  }

  public void ReLayout()
  {
  }

  public void SetOwner(ASteinCharacterBase character)
  {
    this.owner = character;
    this.owner.characterModel.OnSteinCharacterModelEvent += new SteinCharacterModelEventDele(this.HandleOnSteinCharacterModelEvent);
  }

  private void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param = null)
  {
    foreach (AbstractHUDItem abstractHudItem in this.itemTypeMap.Values)
      abstractHudItem.OnCharacterModelEvent(eventType, model, param);
  }
}
