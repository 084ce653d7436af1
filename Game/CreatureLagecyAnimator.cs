/*
 * Plays legacy Animation clips on the creature skeleton, choosing each clip by an integer logic id
 * through the skeleton's LagecyCreatureAnimData. It also forwards the skeleton's
 * AnimEventDispatcher events as OnSteinAnimEvent. Until the avatar reports BipLoaded, CrossFade
 * only remembers the latest requested id, and HandleAvatarEvent replays it. Init must already have
 * run on the loaded skeleton before that replay, or the clip lookup fails.
 */
using UnityEngine;

public class CreatureLagecyAnimator : MonoBehaviour {
	public Animation creatureAnimation;
	
	protected LagecyCreatureAnimData creatureAnimData;
	protected AnimEventDispatcher animEventDispatcher;
	
	public event SteinAnimEvent OnSteinAnimEvent;
	
	protected bool _bipReady = false;
	/// <summary>
	/// -1 means no pending action. A later request overwrites an earlier one, so only the last is
	/// replayed.
	/// </summary>
	protected int _cachedActionId = -1;
	
	protected float _animSpeed = 1f;
	
	public void HandleAvatarEvent(CreatureAvatar.CreatureAvatarEvent eventType){
		switch(eventType){
			case CreatureAvatar.CreatureAvatarEvent.BipLoaded:{
				_bipReady = true;
				if(_cachedActionId >= 0){
					CrossFade(_cachedActionId);
				}
				// Cleared even when nothing was cached, so an old id is never replayed on a later
				// reload.
				_cachedActionId = -1;
			}
			break;
			default:{
				Debug.LogWarning("Unsupported CreatureAvatarEvent [" + eventType + "]");
			}
			break;
		}
	}
	
	public void Init(GameObject bipGo){
		if(bipGo == null){
			Debug.LogError("CreatureLagecyAnimator init failed BipGo is NULL");
			return;
		}
		
		if(bipGo.animation == null){
			Debug.LogError("CreatureLagecyAnimator init failed BipGo has no animation");
			return;
		}
		creatureAnimation = bipGo.animation;
		// Keeps the skeleton animating even when none of its renderers are visible.
		creatureAnimation.cullingType = AnimationCullingType.AlwaysAnimate;
		// Applies a speed that was set before the skeleton existed to the new clip states.
		AnimSpeed = _animSpeed;

		creatureAnimData = bipGo.GetComponent<LagecyCreatureAnimData>();
		if(creatureAnimData == null){
			Debug.LogError("CreatureLagecyAnimator init failed Missing Component LagecyCreatureAnimData");
		}
		
		animEventDispatcher = bipGo.GetComponent<AnimEventDispatcher>();
		if(animEventDispatcher == null){
			Debug.LogError("CreatureLagecyAnimator init failed Missing Component AnimEventDispatcher");
			return;
		}
		
		animEventDispatcher.OnSteinAnimEvent += InvokeEvent;
	}
	
	public void CrossFade(int logicId){
		if(!_bipReady){
			_cachedActionId = logicId;
			return;
		}
		
		// Plays the clip at once by name through Animation.Play. A missing mapping or clip is only
		// logged and leaves the current animation running.
		AnimationClip clip = findAnimClip(logicId);
		
		if(clip == null){
			Debug.LogError("CrossFade [" + logicId + "] Failed");
			return;
		}
			
		if(creatureAnimation != null){
			creatureAnimation.Play(clip.name);
		}
	}
	
	public void Stop(){
		if(creatureAnimation != null){
			creatureAnimation.Stop();
		}
	}
	
	public AnimationClip findAnimClip(int logicId){
		if(creatureAnimData == null){
			Debug.LogError("CreatureLagecyAnimator init failed Missing Component LagecyCreatureAnimData");
			return null;
		}
		
		// The first entry whose animLogicType equals the id is used.
		AnimClipData acd = creatureAnimData.LagecyAnimList.Find(Match => Match.animLogicType == logicId);
		if(acd == null){
			Debug.LogError("No AnimationClip in LagecyCreatureAnimData of [" + creatureAnimData.name + "] match LogicId [" + logicId + "]");
			return null;
		}
		
		if(acd.animClip == null){
			Debug.LogError("AnimationClip of[" + logicId + "] is Missing in AnimClipData");
			return null;
		}
		
		return acd.animClip;
	}
	
	protected void InvokeEvent(SteinAnimEventType eventType){
		if(OnSteinAnimEvent != null){
			OnSteinAnimEvent(eventType);
		}
	}
	
	//SPEED---------------------------------------
	public float AnimSpeed {
		get {
			return _animSpeed;
		}
		set{
			_animSpeed = value;
			
			if(creatureAnimation == null){
				return;
			}
			
			// Only the states present in the Animation now get the speed. The stored value is
			// applied again on the next Init.
			foreach(AnimationState animState in creatureAnimation){
				animState.speed = _animSpeed;
			}
		}
	}
	
	//RELEASE-------------------------------------
	public void Release(){
		// Back to caching mode, so CrossFade calls after release are held until the next
		// BipLoaded.
		_bipReady = false;
		if(creatureAnimation != null){
		    creatureAnimation = null;
		}
		if(creatureAnimData != null){
		    creatureAnimData = null;
		}
	}
}
