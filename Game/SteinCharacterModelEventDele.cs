/// <summary>
/// A hero's model changed or has something to show; param depends on the event.
/// </summary>
public delegate void SteinCharacterModelEventDele(SteinCharacterModelEventType eventType, GameHero model, object param);
