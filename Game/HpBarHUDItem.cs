/*
 * Draws a health bar with a trailing fade bar. A HealthUpdate event snaps the main bar to the new
 * percent and shows both bars, and Update drains the fade bar down toward it. Both bars hide about
 * one second after the last update.
 */
using UnityEngine;

public class HpBarHUDItem : AbstractHUDItem
{
  protected const float BAR_VISIABLE_TIME = 1f;
  public UIProgressBar _hpBar;
  public UIProgressBar _hpFadeBar;
  public bool _show;
  public float fadeSpeed = 0.8f;
  protected float showBeginTime;

  public bool show
  {
    get
    {
      return this._show;
    }
    set
    {
      this._show = value;
      // Visibility is toggled through alpha, not by deactivating the objects.
      this._hpBar.alpha = (float) (this._show ? 1 : 0);
      this._hpFadeBar.alpha = (float) (this._show ? 1 : 0);
    }
  }

  private void SynBarValue(float percent)
  {
    this._hpBar.value = percent;
    this._hpFadeBar.value = percent;
  }

  public override void OnCreate(ASteinCharacterBase character)
  {
    base.OnCreate(character);
    // Enemy bars fill right to left and friendly bars left to right; other camps keep the prefab's
    // direction and color.
    switch (character.campType)
    {
      case CharacterCampType.Enemy:
        this._hpBar.fillDirection = UIProgressBar.FillDirection.RightToLeft;
        this._hpFadeBar.fillDirection = UIProgressBar.FillDirection.RightToLeft;
        this._hpBar.foregroundWidget.color = ColorUtils.UIColor_MAP[(short) 2002];
        break;
      case CharacterCampType.Friendly:
        this._hpBar.foregroundWidget.color = ColorUtils.UIColor_MAP[(short) 2001];
        this._hpBar.fillDirection = UIProgressBar.FillDirection.LeftToRight;
        this._hpFadeBar.fillDirection = UIProgressBar.FillDirection.LeftToRight;
        break;
    }
    if (character.characterModel != null)
      this.SynBarValue(character.characterModel.HealthPercent);
    this.show = false;
  }

  public override void UpdateData(object data)
  {
    base.UpdateData(data);
    float percent = (float) data;
    this.SynBarValue(percent);
  }

  public override void OnHUDItemDestroy()
  {
  }

  public override void OnCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param)
  {
    if (eventType != SteinCharacterModelEventType.HealthUpdate)
      return;
    // Only the main bar moves here; the fade bar keeps its old value so Update can drain it.
    this._hpBar.value = model.HealthPercent;
    this.show = true;
    this.showBeginTime = Time.time;
  }

  private void Update()
  {
    if (this.show)
    {
      if ((double) this._hpFadeBar.value > (double) this._hpBar.value)
      {
        // With fadeSpeed 0.8, a drop from 1.0 to 0.5 takes about 0.625 seconds; the clamp stops
        // the fade bar at the main bar rather than below it.
        float a = this._hpFadeBar.value = this._hpFadeBar.value - this.fadeSpeed * Time.deltaTime;
        if ((double) a <= (double) this._hpBar.value)
          this._hpFadeBar.value = this._hpBar.value;
        else
          this._hpFadeBar.value = a;
      }
      // Each HealthUpdate resets showBeginTime, so the bars stay up one second after the latest
      // update.
      if ((double) Time.time < (double) this.showBeginTime + 1.0)
        return;
      this.show = !this.show;
    }
    else
    {
      if ((double) this._hpBar.alpha <= 0.0)
        return;
      this.SynBarValue(0.0f);
    }
  }
}
