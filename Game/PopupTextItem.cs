/*
 * Animates one pooled floating combat text. Setup styles the label for an event type and camp and
 * creates the tween components once. SetTextValue fills the text, and StartPop activates the
 * object and runs the step chain for that type. In each chain, every step advances _tweenStepIndex
 * and starts tweens, and the position tween's finish callback re-enters the chain for the next
 * step. The final step hides and resets the object, then raises OnPopupComplete so the owner can
 * reclaim it.
 */
using UnityEngine;

public class PopupTextItem : MonoBehaviour
{
	public delegate void OnPopupCompleteDele(PopupTextItem item);
	public event OnPopupCompleteDele OnPopupComplete;
	/// <summary>
	/// Near-instant duration used to snap position, alpha and scale at the start of a chain.
	/// </summary>
	private const float MinTime = 0.01f;

	public UILabel lable;
	protected SteinCharacterModelEventType _textType;
	private TweenPosition _posTween;
	private TweenAlpha _alphaTween;
	private TweenScale _scaleTween;

	//动画补间
	private Vector3 _curPos;
	/// <summary>
	/// Next step to run in the active chain; reset to 0 on start and on hide.
	/// </summary>
	private int _tweenStepIndex = 0;

	/// <summary>
	/// Multipliers applied to every step's offset and duration; both are 1, so the numbers in the
	/// chains apply as written.
	/// </summary>
	private float posOffer = 1f;
	private float timeOffer = 1f;
	/// <summary>
	/// Local start offsets for each chain, all below the anchor; status labels start closest, at
	/// -20.
	/// </summary>
	private Vector3 _StartPos_Damage = new Vector3(0, -90, 0);
	private Vector3 _StartPos_CritDamage = new Vector3(0, -90, 0);
	private Vector3 _StartPos_Absorb = new Vector3(0, -120, 0);
	private Vector3 _StartPos_Enery = new Vector3(0, -140, 0);

	private Vector3 _StartPos_Alert = new Vector3(0, -20, 0);

	public Color color
	{
		get{ return lable.color;}
		set{lable.color = value;}
	}

	public string text
	{
		get{ return lable.text; }
		set{ lable.text = value; }
	}

	/// <summary>
	/// Must run before StartPop. It records the type that StartPop and the finish handler switch
	/// on, and TryInitTween registers that handler. Types with no case keep whatever styling the
	/// label already had.
	/// </summary>
	public void Setup(SteinCharacterModelEventType type, CharacterCampType campType)
	{
		TryInitTween ();
		_textType = type;
		switch (type) {
		case SteinCharacterModelEventType.PopCritDamage: //暴击伤害
			lable.applyGradient = true;
			lable.color = Color.white;
			lable.fontSize = 30;
			// Friendly and other camps take different gradient pairs from the color map.
			short tg1 = campType == CharacterCampType.Friendly ? (short)2003 : (short)2005; //根据阵营定义颜色
			short bg1 = campType == CharacterCampType.Friendly ? (short)2004 : (short)2006; //根据阵营定义颜色
			lable.gradientTop = ColorUtils.UIColor_MAP[tg1];
			lable.gradientBottom = ColorUtils.UIColor_MAP[bg1];
			break;
		case SteinCharacterModelEventType.PopDamage: //非暴击
			lable.applyGradient = true;
			lable.color = Color.white;
			lable.fontSize = 24;
			short tg2 = campType == CharacterCampType.Friendly ? (short)2003 : (short)2005; //根据阵营定义颜色
			short bg2 = campType == CharacterCampType.Friendly ? (short)2004 : (short)2006; //根据阵营定义颜色
			lable.gradientTop = ColorUtils.UIColor_MAP[tg2];
			lable.gradientBottom = ColorUtils.UIColor_MAP[bg2];
			// With the gradient on, this tint replaces the white set above.
			lable.color = ColorUtils.UIColor_MAP[(short)1005];
			break;
		case SteinCharacterModelEventType.PopAbsorb: //吸血
			lable.applyGradient = true;
			lable.color = Color.white;
			lable.fontSize = 24;
			lable.gradientTop = ColorUtils.UIColor_MAP[(short)2009];
			lable.gradientBottom = ColorUtils.UIColor_MAP[(short)2010];
			lable.color = ColorUtils.UIColor_MAP[(short)1005];
			break;
		case SteinCharacterModelEventType.PopEnergyRecover: //能量回复
			lable.fontSize = 24;
			lable.applyGradient = false;
			lable.color = ColorUtils.UIColor_MAP[(short)1006];
			break;
			//Debuff类
		case SteinCharacterModelEventType.Silence:
		case SteinCharacterModelEventType.SlowDown:
		case SteinCharacterModelEventType.ArmorReduced:
		case SteinCharacterModelEventType.AttackReduced:
			lable.applyGradient = true;
			lable.color = Color.white;
			lable.fontSize = 24;
			// Debuffs use the first pair for friendly targets and the second pair otherwise. The
			// buff branch below swaps them, so a friendly buff and a hostile debuff share colors.
			short tg3 = campType == CharacterCampType.Friendly ? (short)2011 : (short)2013; //根据阵营定义颜色
			short bg3 = campType == CharacterCampType.Friendly ? (short)2012 : (short)2014; //根据阵营定义颜色
			lable.gradientTop = ColorUtils.UIColor_MAP[tg3];
			lable.gradientBottom = ColorUtils.UIColor_MAP[bg3];
			break;
			//Buff类
		case SteinCharacterModelEventType.Miss:
		case SteinCharacterModelEventType.Immune:
		case SteinCharacterModelEventType.MagicImmune:
		case SteinCharacterModelEventType.PhysicalImmune:
		case SteinCharacterModelEventType.SpeedUp:
		case SteinCharacterModelEventType.ArmorUpgrade:
		case SteinCharacterModelEventType.AttackUpgrade:
		case SteinCharacterModelEventType.MultipleCasting:
		case SteinCharacterModelEventType.KillReward:
			lable.applyGradient = true;
			lable.color = Color.white;
			lable.fontSize = 24;
			short tg4 = campType == CharacterCampType.Friendly ? (short)2013 : (short)2011; //根据阵营定义颜色
			short bg4 = campType == CharacterCampType.Friendly ? (short)2014 : (short)2012; //根据阵营定义颜色
			lable.gradientTop = ColorUtils.UIColor_MAP[tg4];
			lable.gradientBottom = ColorUtils.UIColor_MAP[bg4];
			break;
		}
	}

	public void SetTextValue(SteinCharacterModelEventType type, int value){
		// Damage gets a minus prefix and absorb or energy a plus. Status labels ignore the value,
		// except MultipleCasting, which appends a count: value 3 adds ×3.
		switch (type) {
		case SteinCharacterModelEventType.PopDamage:
		case SteinCharacterModelEventType.PopCritDamage:
			this.text = "-" + value.ToString();
			break;
		case SteinCharacterModelEventType.PopAbsorb:
		case SteinCharacterModelEventType.PopEnergyRecover:
			this.text = "+" + value.ToString();
			break;
			//状态标签类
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
			int stateStingID = this.GetTextIDFromEventType (type);
			// Localized string looked up by the id from GetTextIDFromEventType.
			this.text = ManualLangCommon.GetString (stateStingID);
			break;
		case SteinCharacterModelEventType.MultipleCasting:
			int mcStingID = this.GetTextIDFromEventType (type);
			this.text = ManualLangCommon.GetString (mcStingID) + " ×" + value.ToString();
			break;
		case SteinCharacterModelEventType.KillReward:
			int krStingID = this.GetTextIDFromEventType (type);
			this.text = ManualLangCommon.GetString (krStingID);
			break;
		}
	}

	private int GetTextIDFromEventType(SteinCharacterModelEventType type){
		// Returns -1 for types without a status text, such as the damage, absorb and energy types.
		int codeText = -1;
		switch (type) {
		case SteinCharacterModelEventType.Miss: 
			codeText = (int)ManualTextName.Popup_Miss;
			break;
		case SteinCharacterModelEventType.Silence: 
			codeText = (int)ManualTextName.Popup_Silence;
			break;
		case SteinCharacterModelEventType.Immune: 
			codeText = (int)ManualTextName.Popup_Immune;
			break;
		case SteinCharacterModelEventType.MagicImmune: 
			codeText = (int)ManualTextName.Popup_MagicImmune;
			break;
		case SteinCharacterModelEventType.PhysicalImmune: 
			codeText = (int)ManualTextName.Popup_PhysicalImmune;
			break;
		case SteinCharacterModelEventType.SlowDown: 
			codeText = (int)ManualTextName.Popup_SlowDown;
			break;
		case SteinCharacterModelEventType.SpeedUp: 
			codeText = (int)ManualTextName.Popup_SpeedUp;
			break;
		case SteinCharacterModelEventType.ArmorUpgrade: 
			codeText = (int)ManualTextName.Popup_ArmorUpgrade;
			break;
		case SteinCharacterModelEventType.ArmorReduced: 
			codeText = (int)ManualTextName.Popup_ArmorReduced;
			break;
		case SteinCharacterModelEventType.AttackUpgrade: 
			codeText = (int)ManualTextName.Popup_AttackUpgrade;
			break;
		case SteinCharacterModelEventType.AttackReduced: 
			codeText = (int)ManualTextName.Popup_AttackReduced;
			break;
		case SteinCharacterModelEventType.MultipleCasting: 
			codeText = (int)ManualTextName.Popup_MultipleCasting;
			break;
		case SteinCharacterModelEventType.KillReward: 
			codeText = (int)ManualTextName.Popup_KillReward;
			break;
		}
		return codeText;
	}

	public void StartPop(){
		// Dispatches on the type saved by Setup; absorb and energy have separate start methods but
		// share the absorb step chain.
		switch (_textType) {
		case SteinCharacterModelEventType.PopDamage:
			StartDamagePop ();
			break;
		case SteinCharacterModelEventType.PopCritDamage:
			StartCritDamagePop ();
			break;
		case SteinCharacterModelEventType.PopAbsorb:
			StartAbsorbPop ();
			break;
		case SteinCharacterModelEventType.PopEnergyRecover:
			StartEneryPop();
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
			StartAlertPop();
			break;
		}
	}

	private void OnPosTweenFinishHandler()
	{
		// Called by the position tween each time it finishes, so it must route each type to the
		// chain its start method used; energy therefore goes to the absorb chain.
		switch (_textType) {
		case SteinCharacterModelEventType.PopDamage:
			PopupStepEvent_Damage ();
			break;
		case SteinCharacterModelEventType.PopCritDamage:
			PopupStepEvent_CritDamage ();
			break;
		case SteinCharacterModelEventType.PopAbsorb:
		case SteinCharacterModelEventType.PopEnergyRecover:
			PopupStepEvent_Absorb ();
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
			PopupStepEvent_Alert ();
			break;
		}
	}

	private void OnPopFinished(){
		// Hides and resets before notifying, so a listener that reuses the item at once gets it
		// already reset.
		OnHideItem ();
		if (OnPopupComplete != null) {
			OnPopupComplete (this);   //通知pool进行释放
		}
	}

	private void TryInitTween()
	{
		// Guards so the finish handler is registered once per object even when Setup runs again on
		// a pooled item; AddMissingComponent reuses components already present.
		if(_posTween != null) return;
		
		//初始化tween动效
		_posTween = NGUITools.AddMissingComponent<TweenPosition>(this.gameObject);
		_posTween.SetOnFinished(OnPosTweenFinishHandler);
	
		_alphaTween = NGUITools.AddMissingComponent<TweenAlpha>(this.gameObject);

		_scaleTween = NGUITools.AddMissingComponent<TweenScale>(this.gameObject);
	}

	private void OnHideItem(){
		// Zero scale keeps the object invisible until step 0 sets a scale, and alpha is restored
		// to 1 for the next pop.
		_curPos = Vector3.zero;
		_tweenStepIndex = 0;
		NGUITools.SetActive (this.gameObject, false);
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localScale = Vector3.zero;
		TweenAlpha.Begin (this.gameObject, MinTime, 1);
	}

//伤害
	private void StartDamagePop(){
		NGUITools.SetActive (this.gameObject, true);
		_tweenStepIndex = 0;
		// Vector3 is a value type, so _curPos gets a copy and the start constant is not moved by
		// the steps.
		_curPos = _StartPos_Damage;
		//从下往上
		PopupStepEvent_Damage();
	}

	public void PopupStepEvent_Damage()
	{
		// Damage chain from (0,-90): it moves up 20 to -70 while growing from half to full size,
		// rises 2 more to -68, then climbs 70 to 2 over 0.6 s while fading to a quarter alpha;
		// step 4 ends the pop. The moves take 0.01+0.05+0.15+0.6 = 0.81 s in all.
		switch (_tweenStepIndex) {
		case 0: //从下往上动画开端
			// The index advances before the tween starts, because the tween's finish callback
			// re-enters this method and must find the next step.
			_tweenStepIndex = 1;
			TweenPosition.Begin(this.gameObject, MinTime, _curPos);
			TweenAlpha.Begin(this.gameObject, MinTime, 1);
			TweenScale.Begin(this.gameObject, MinTime, new Vector3(0.5f,0.5f,0.5f));
			break;
		case 1: //小幅度弹出，超过目标点
			_tweenStepIndex = 2;
			_curPos += new Vector3 (0, 20 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.05f * timeOffer, _curPos);
			TweenScale.Begin(this.gameObject, 0.05f * timeOffer, Vector3.one);
			break;
		case 2: //弹回目标点
			_tweenStepIndex = 3;
			_curPos += new Vector3 (0, 2 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.15f * timeOffer, _curPos);
			break;
		case 3: //开始上升，淡出
			_tweenStepIndex = 4;
			_curPos += new Vector3 (0, 70 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.6f * timeOffer, _curPos);
			TweenAlpha.Begin(this.gameObject, 0.6f * timeOffer, 0.25f);
			break;
		case 4:
			_tweenStepIndex = 0;
			this.OnPopFinished ();
			break;
		}
	}


//暴击
	private void StartCritDamagePop(){
		NGUITools.SetActive (this.gameObject, true);
		_tweenStepIndex = 0;
		_curPos = _StartPos_CritDamage;
		//从下往上
		PopupStepEvent_CritDamage();
	}

	public void PopupStepEvent_CritDamage()
	{
		// Follows the damage path, but starts at quarter size, overshoots to double size, settles
		// back to normal, and rises 100 instead of 70, ending at y 32 after a 0.8 s fade.
		switch (_tweenStepIndex) {
		case 0: //从下往上动画开端
			_tweenStepIndex = 1;
			TweenPosition.Begin(this.gameObject, MinTime, _curPos);
			TweenAlpha.Begin(this.gameObject, MinTime, 1);
			TweenScale.Begin(this.gameObject, MinTime, new Vector3(0.25f, 0.25f, 0.25f));
			break;
		case 1: //小幅度弹出，超过目标点
			_tweenStepIndex = 2;
			_curPos += new Vector3 (0, 20 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.05f * timeOffer, _curPos);
			TweenScale.Begin(this.gameObject, 0.05f * timeOffer, new Vector3(2f, 2f, 2f));
			break;
		case 2: //弹回目标点
			_tweenStepIndex = 3;
			_curPos += new Vector3 (0, 2 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.15f * timeOffer, _curPos);
			TweenScale.Begin(this.gameObject, 0.15f * timeOffer, Vector3.one);
			break;
		case 3: //开始上升，淡出
			_tweenStepIndex = 4;
			_curPos += new Vector3 (0, 100 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.8f * timeOffer, _curPos);
			TweenAlpha.Begin(this.gameObject, 0.8f * timeOffer, 0.25f);
			break;
		case 4:
			_tweenStepIndex = 0;
			this.OnPopFinished ();
			break;
		}
	}

//吸血伤害
	private void StartAbsorbPop(){
		NGUITools.SetActive (this.gameObject, true);
		_tweenStepIndex = 0;
		_curPos = _StartPos_Absorb;
		//从下往上
		PopupStepEvent_Absorb();
	}

	public void PopupStepEvent_Absorb()
	{
		// Drifts up and right: the moves are (17,10), then (60,35), then 30 to the right. The
		// absorb start (0,-120) therefore ends at (107,-75), and the energy start (0,-140) ends at
		// (107,-95).
		switch (_tweenStepIndex) {
		case 0: //从下往上动画开端
			_tweenStepIndex = 1;
			TweenPosition.Begin(this.gameObject, MinTime, _curPos);
			TweenAlpha.Begin(this.gameObject, MinTime, 1);
			TweenScale.Begin(this.gameObject, MinTime, new Vector3(0.5f, 0.5f, 0.5f));
			break;
		case 1: //小幅度弹出偏右，超过目标点
			_tweenStepIndex = 2;
			_curPos += new Vector3 (17 * posOffer, 10 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.05f * timeOffer, _curPos);
			TweenScale.Begin(this.gameObject, 0.05f * timeOffer, Vector3.one);
			break;
		case 2: //上升偏右
			_tweenStepIndex = 3;
			_curPos += new Vector3 (60 * posOffer, 35 * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.15f * timeOffer, _curPos);
			break;
		case 3: //往右淡出
			_tweenStepIndex = 4;
			_curPos += new Vector3 (30 * posOffer, 0, 0);
			TweenPosition.Begin(this.gameObject, 0.6f * timeOffer, _curPos);
			// The fade lasts 0.7 s against a 0.6 s move, and step 4 adds a zero move of 0.1 s, so
			// the pop does not end before the fade does.
			TweenAlpha.Begin(this.gameObject, 0.7f * timeOffer, 0.25f);
			break;
		case 4:
			_tweenStepIndex = 5;
			_curPos += new Vector3 (0, 0, 0);
			TweenPosition.Begin(this.gameObject, 0.1f * timeOffer, _curPos);
			break;
		case 5:
			_tweenStepIndex = 0;
			this.OnPopFinished ();
			break;
		}
	}

//能量
	private void StartEneryPop(){
		NGUITools.SetActive (this.gameObject, true);
		_tweenStepIndex = 0;
		// Energy reuses the absorb step chain from a start point 20 lower.
		_curPos = _StartPos_Enery;
		//从下往上
		PopupStepEvent_Absorb();
	}

//状态文字
	private void StartAlertPop(){
		NGUITools.SetActive (this.gameObject, true);
		_tweenStepIndex = 0;
		_curPos = _StartPos_Alert;
		//从下往上
		PopupStepEvent_Alert();
	}

	public void PopupStepEvent_Alert()
	{
		// Status labels snap to (0,-20) at half size, grow to full size while nudging up 0.1, then
		// drift another 0.1 over 0.6 s at full alpha before ending.
		switch (_tweenStepIndex) {
		case 0: //从下往上动画开端
			_tweenStepIndex = 1;
			TweenPosition.Begin(this.gameObject, MinTime, _curPos);
			TweenAlpha.Begin(this.gameObject, MinTime, 1);
			TweenScale.Begin(this.gameObject, MinTime, new Vector3(0.5f, 0.5f, 0.5f));
			break;
		case 1: //放大
			_tweenStepIndex = 2;
			//小幅度弹出，超过目标点
			_curPos += new Vector3 (0, 0.1f * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.05f * timeOffer, _curPos);
			TweenScale.Begin(this.gameObject, 0.05f * timeOffer, Vector3.one);
			break;
		case 2: //开始上升
			_tweenStepIndex = 3;
			_curPos += new Vector3 (0, 0.1f * posOffer, 0);
			TweenPosition.Begin(this.gameObject, 0.6f * timeOffer, _curPos);
			break;
		case 3:
			_tweenStepIndex = 0;
			this.OnPopFinished ();
			break;
		}
	}
}
