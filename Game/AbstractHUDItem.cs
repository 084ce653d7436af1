/*
 * Base for HUD pieces kept per character. The container calls OnCreate with the owner, UpdateData
 * with new values, and forwards model events to each piece. DispatchEvent reports the item and its
 * type to subscribers.
 */
using UnityEngine;

public abstract class AbstractHUDItem : MonoBehaviour
{
  public HUDType type;

  public event AbstractHUDItem.ItemEventDelegate ItemEvent;

  public delegate void ItemEventDelegate(HUDType type, AbstractHUDItem item);

  public virtual void OnCreate(ASteinCharacterBase character)
  {
  }

  public virtual void UpdateData(object data)
  {
  }

  public abstract void OnHUDItemDestroy();

  public abstract void OnCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param = null);

  protected void DispatchEvent()
  {
    if (this.ItemEvent == null)
      return;
    this.ItemEvent(this.type, this);
  }
}
