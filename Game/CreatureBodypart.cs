/*
 * One replaceable mesh slot on a creature skeleton, built from a CreatureBodypartData entry.
 * LoadBodypart requests the part prefab through SteinResourceManager. When the resource is ready,
 * HandleBodypartResReady instantiates it under the skeleton root. It then binds the part's
 * SkinnedMeshRenderer to the skeleton bones named in its BodyElementBoneInfo. RemoveBodypart
 * undoes both the instance and the resource reference.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CreatureBodypart {
	// Body part indexes: the main body is part 0 and a hero is built from Count parts.
	public const int MainBody = 0;
	public const int Count = 1;
	public int bodypartIndex;
	public string name = string.Empty;
	public BodypartMeshType meshType = BodypartMeshType.Normal;
	public string boneName = string.Empty;
	
	private GameObject _creatureBip;
	public GameObject _bodypartGo;
	private AAssembleResourceBase _bodypartRes;
	protected bool _useShadow = true;
	
	public CreatureBodypart(GameObject bipGo, CreatureBodypartData cbd, bool useShadow = true){
		_creatureBip = bipGo;		
		
		name = cbd.name;
		meshType = cbd.meshType;
		bodypartIndex = cbd.bodypartIndex;
		boneName = cbd.boneName;
		
		_useShadow = useShadow;
	}
	
	public void LoadBodypart(CreatureCorporalityElementData bodypartData){
		_bodypartRes = SteinResourceManager.GetInstance().GetResource(SteinResType.Prefab, bodypartData.resId) as AAssembleResourceBase;
		_bodypartRes.ApplyResource(HandleBodypartResReady);
	}
	
	protected void HandleBodypartResReady(SteinResType resType, int resId){
		// Only one instance per slot is kept, so a newer load replaces the earlier one.
		if(_bodypartGo != null){
			GameObject.Destroy(_bodypartGo);
		}
		
		_bodypartGo = Object.Instantiate(_bodypartRes.MainRes as GameObject) as GameObject;
		_bodypartGo.transform.parent = _creatureBip.transform;
		_bodypartGo.transform.localPosition = Vector3.zero;
		_bodypartGo.layer = _creatureBip.layer;
		_bodypartGo.transform.localScale = Vector3.one;
		
		SkinnedMeshRenderer smr = _bodypartGo.GetComponent<SkinnedMeshRenderer>();
		BodyElementBoneInfo bebi = _bodypartGo.GetComponent<BodyElementBoneInfo>();
		if(smr == null || bebi == null){
			Debug.LogError("Load Invalid bodypart res [" + resType + "][" + resId + "]");
			return;
		}
		
		// Bones are gathered in the order BodyElementBoneInfo lists them. Names with no transform
		// under the skeleton are logged and left out of the array.
		List<Transform> bones = new List<Transform>();
		foreach(string boneName in bebi){
			Transform tr = SteinGeneralUtils.FindTransform(_creatureBip.transform, boneName);
			if(tr == null){
				Debug.LogError(_creatureBip.name + " DO NOT have transform [" + boneName + "]");
			}
			else{
				bones.Add(tr);
			}
		}
		smr.bones = bones.ToArray();
		
		// The same flag controls both casting and receiving shadows.
		smr.receiveShadows = smr.castShadows = _useShadow;
	}
	
	
	/// <summary>
	/// Fields are set to null after use, so calling this again does nothing.
	/// </summary>
	public void RemoveBodypart(){
		if(_bodypartGo != null){
			GameObject.Destroy(_bodypartGo);
			_bodypartGo = null;
		}
		
		if(_bodypartRes != null){	
			_bodypartRes.Release();
			_bodypartRes = null;
		}
	}
	
	/// <summary>
	/// The value goes straight to SetActive, so true makes the part visible.
	/// </summary>
	public void ShowBodyPart(bool hide){
		if(_bodypartGo != null){
			_bodypartGo.SetActive(hide);
		}
	}
	
	public void Release(){
		RemoveBodypart();
	}
}
