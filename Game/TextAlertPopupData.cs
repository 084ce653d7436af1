/// <summary>
/// Pairs a model event type with an integer value, stored as given.
/// </summary>
public class TextAlertPopupData
{
  public SteinCharacterModelEventType eventType;
  public int value;

  public TextAlertPopupData(SteinCharacterModelEventType type, int damage)
  {
    this.eventType = type;
    this.value = damage;
  }
}
