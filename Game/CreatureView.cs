/*
 * Front object for a creature. CreateCreatureView instantiates a prefab, and Init puts a
 * CreatureAvatar and a CreatureLagecyAnimator on the same GameObject and connects them through the
 * avatar's event. Skeleton and body part changes go to the avatar, while actions and speed go to
 * the animator. Both avatar events and animation events are raised again on this view. Init has to
 * run before any other member, since the others use avatar and lagecyAnimator.
 */
using UnityEngine;

public class CreatureView : MonoBehaviour, ICreatureBip {
	private const string creaturePrefabPath = "Creature/CreatureView";
	
	/// <summary>
	/// Loaded from Resources once and shared by every later CreateCreatureView call.
	/// </summary>
	private static GameObject creaturePrefab;
	
	public bool bipLoaded = false;
	public bool useShadow = true;

	public CreatureAvatar avatar;
	public CreatureLagecyAnimator lagecyAnimator;
	
	public static CreatureView CreateCreatureView(){
		if(creaturePrefab == null){
			creaturePrefab = Resources.Load<GameObject>(creaturePrefabPath);
		}
		
		GameObject creatureView = Instantiate(creaturePrefab) as GameObject;
		return creatureView.GetComponent<CreatureView>();
	}
	
	//Avatar Event Forward-----------------------
	public event CreatureAvatar.CreatureAvatarEventDele OnCreatureAvatarEvent;
	protected void InvokeCreatureAvatarEventDele(CreatureAvatar.CreatureAvatarEvent eventType){
		if(OnCreatureAvatarEvent != null){
			OnCreatureAvatarEvent(eventType);
		}
	}
	
	
	public void Init(){
		avatar = SteinGeneralUtils.EnsureComponent<CreatureAvatar>(gameObject);
		
		// Copied only here. The avatar reads its own flag when building parts, so changing this
		// field after Init does not reach it.
		avatar.useShadow = useShadow;
		
		lagecyAnimator = SteinGeneralUtils.EnsureComponent<CreatureLagecyAnimator>(gameObject);
		
		
		avatar.OnCreatureAvatarEvent += HandleOnCreatureAvatarEvent;
		// Subscribed after HandleOnCreatureAvatarEvent, so on BipLoaded the animator is
		// initialised on the new skeleton before it replays any cached action.
		avatar.OnCreatureAvatarEvent += lagecyAnimator.HandleAvatarEvent;
		
		avatar.OnCreatureAvatarEvent += InvokeCreatureAvatarEventDele;
	}
	
	//Body Part------------------------------------------------------
	public void HandleCreatureBodypartChangeEvent(CreatureCorporalityElementData bodypartData){
		avatar.TryLoadBodypartRes(bodypartData);
	}
	
	public void HandleCreatureBipChangeEvent(int bipId){
		avatar.LoadBip(bipId);
	}
	
	private void HandleOnCreatureAvatarEvent(CreatureAvatar.CreatureAvatarEvent eventType){
		switch(eventType){
			case CreatureAvatar.CreatureAvatarEvent.BipLoaded:{
				bipLoaded = true;
				lagecyAnimator.Init(avatar.creatureBip);
				// Removed first so that a skeleton reload keeps a single subscription.
				lagecyAnimator.OnSteinAnimEvent -= HandleOnSteinAnimEvent;
				lagecyAnimator.OnSteinAnimEvent += HandleOnSteinAnimEvent;
			}
			break;
		}
	}
	//----------------------------------------------------------
	
	//Animation Event Forward--------------------------
	public event SteinAnimEvent OnSteinAnimEvent;
	private void HandleOnSteinAnimEvent(SteinAnimEventType eventType){
		if(OnSteinAnimEvent != null){
			OnSteinAnimEvent(eventType);
		}
	}
	
	public void Release(){
		avatar.OnCreatureAvatarEvent -= HandleOnCreatureAvatarEvent;
		avatar.OnCreatureAvatarEvent -= lagecyAnimator.HandleAvatarEvent;
		avatar.OnCreatureAvatarEvent -= InvokeCreatureAvatarEventDele;
		
		if(avatar != null){
			avatar.Release();
		}
		
		if(lagecyAnimator != null){
			lagecyAnimator.Release();
		}
	}
	
	//ICreatureBip Interface------------------------------------
	public Transform FindBone(string boneName){
		// boneName must not be null, because Equals is called on it. An empty name maps to this
		// view's own transform.
		if(boneName.Equals(string.Empty)){
			return transform;
		}
		
		return avatar.FindBone(boneName);
	}
	
	public Transform GetTransform {
		get{return transform;}
	}
	
	public float AnimSpeed {
		get{
			return lagecyAnimator.AnimSpeed;
		}
		set{
			lagecyAnimator.AnimSpeed = value;
		}
	}
	
	public void HandleActionChangeEvent(int action){
		lagecyAnimator.CrossFade(action);
	}
	
	public void ShowBodyPart(bool show)
	{
		avatar.ShowBodyPart(show);
	}
}
