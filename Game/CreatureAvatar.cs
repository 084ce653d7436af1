/*
 * Builds a creature from a skeleton prefab and swappable body part meshes. LoadBip fetches the
 * skeleton resource through SteinResourceManager, and HandleBipResReady instantiates it under this
 * object. It then fills bodypartList from the skeleton's CreatureStructData, raises BipLoaded and
 * applies the queued body part requests. While bipLoadComplete is false, body part requests are
 * pushed on requestStack instead of being applied. Release removes the skeleton, every part, the
 * pending requests, the event subscribers and the skeleton resource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreatureAvatar : MonoBehaviour {
	public enum CreatureAvatarEvent{
		BipLoaded = 0
	}
	
	public delegate void CreatureAvatarEventDele(CreatureAvatarEvent eventType);
	public event CreatureAvatarEventDele OnCreatureAvatarEvent;
	protected void InvokeAvatarEvent(CreatureAvatarEvent eventType){
		if(OnCreatureAvatarEvent != null){
			OnCreatureAvatarEvent(eventType);
		}
	}
	
	public GameObject creatureBip;
	private AAssembleResourceBase bipRes;
	private bool bipLoadComplete;
	public bool useShadow = true;
	
	public List<CreatureBodypart> bodypartList = new List<CreatureBodypart>();
	
	/// <summary>
	/// Requests waiting for the skeleton. Because this is a stack, they are applied newest first:
	/// if A then B are queued, B loads before A.
	/// </summary>
	protected Stack<CreatureCorporalityElementData> requestStack = new Stack<CreatureCorporalityElementData>();
	
	public void Release(){
		DestroyBip();
		
		foreach(CreatureBodypart cbp in bodypartList){
			cbp.RemoveBodypart();
		}
		bodypartList.Clear();
		
		requestStack.Clear();
		
		OnCreatureAvatarEvent = null;
		
		if(bipRes != null){
			bipRes.Release();
			bipRes = null;
		}
	}
	
	//FindBone-----------------------------------------------
	public Transform FindBone(string boneName){
		// Without a skeleton, the avatar's own transform stands in for every bone.
		if(creatureBip == null){
			return transform;
		}
		
		return FindBoneRecurvsily(creatureBip.transform, boneName);
	}
	
	/// <summary>
	/// At each level the direct children of tr are checked by name before the search recurses into
	/// each child in order. The first match is returned, or null if there is none.
	/// </summary>
	protected Transform FindBoneRecurvsily(Transform tr, string boneName){
		Transform r = tr.FindChild(boneName);
		if(r == null){
			foreach(Transform subTr in tr){
				r = FindBoneRecurvsily(subTr, boneName);
				if(r != null){
					return r;
				}
			}
		}
		
		return r;
	}
	
	//LoadBip------------------------------------------------
	public void LoadBip(int bipResId){
		// Cleared first so that body part requests made while the new skeleton loads are queued
		// instead of going to the old parts.
		bipLoadComplete = false;
		bipRes = SteinResourceManager.GetInstance().GetResource(SteinResType.Prefab, bipResId) as AAssembleResourceBase;
		bipRes.ApplyResource(HandleBipResReady);
	}
	
	protected void HandleBipResReady(SteinResType resType, int resId){
		//destroy
		if(creatureBip != null){
			// A reload replaces the previous skeleton, and its parts are removed because they were
			// parented and bound to the old bones.
			DestroyBip();

			foreach(CreatureBodypart cbp in  bodypartList){
				cbp.RemoveBodypart();
			}
			bodypartList.Clear();
		}
		bipLoadComplete = true;
		
		creatureBip = Instantiate(bipRes.MainRes as UnityEngine.Object) as GameObject;
		// Moves the skeleton and all its children to this object's layer, then resets its local
		// transform so it sits exactly at the avatar's origin.
		NGUITools.SetLayer(creatureBip, gameObject.layer);
		creatureBip.transform.parent = transform;
		creatureBip.transform.localPosition = Vector3.zero;
		creatureBip.transform.localRotation = Quaternion.Euler(Vector3.zero);
		creatureBip.transform.localScale = Vector3.one;
		
		SetupBodyStruct(creatureBip);
		
		InvokeAvatarEvent(CreatureAvatarEvent.BipLoaded);
		// Queued requests are drained only after SetupBodyStruct has filled bodypartList, because
		// LoadBodypartRes looks parts up there.
		ApplyBodypartResRequests();
	}
	
	protected void DestroyBip(){
		if(creatureBip != null){
			Destroy(creatureBip);
			creatureBip = null;
		}
	}
	
	protected void SetupBodyStruct(GameObject bip){
		// Any failure here is only logged, leaving bodypartList partly filled or empty. Later
		// requests for missing parts then log an unsupported-type error.
		try {
			if(bip == null){
				return;
			}
			
			CreatureStructData structData = bip.GetComponent<CreatureStructData>();
			if(structData == null){
				return;
			}
			
			foreach(CreatureBodypartData cbd in structData.bodyElementStruct){
				bodypartList.Add(new CreatureBodypart(bip, cbd, useShadow));
			}
		}
		catch(System.Exception e){
			Debug.LogError(e.ToString());
		}
	}
	
	//Bodypart Res-------------------------------------------
	protected void ApplyBodypartResRequests(){
		// Count is read once before popping, so exactly the requests queued at this moment are
		// applied.
		int length = requestStack.Count;
		for(int i=0;i < length; ++i){
			CreatureCorporalityElementData partData = requestStack.Pop();
			LoadBodypartRes(partData);
		}
	}
	
	public void TryLoadBodypartRes(CreatureCorporalityElementData bodypartData){
		if(bipLoadComplete){
			LoadBodypartRes(bodypartData);
		}
		else{
			requestStack.Push(bodypartData);
		}
	}
	
	protected void LoadBodypartRes(CreatureCorporalityElementData partData){
		// Matches on bodypartIndex, and the first part with that index is used.
		CreatureBodypart cbp = bodypartList.Find(x => x.bodypartIndex == partData.bodypartIndex);
		if(cbp == null){
			Debug.LogError("Unsupport bodypart type[" + partData.bodypartIndex + "]");
		}
		else{
			cbp.LoadBodypart(partData);
		}
	}
	
	public void ShowBodyPart(bool show)
	{
		foreach(CreatureBodypart cbp in  bodypartList){
			cbp.ShowBodyPart(show);
		}
	}
}
