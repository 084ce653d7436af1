/*
 * Tracks same-camp characters whose triggers overlap this one and turns them into a push decision.
 * Each ally gets a signed weight of 1 over its distance: positive when this character has the
 * larger x, or at equal x the larger y, and negative otherwise. UpdateState sums the weights into
 * needPosModify and modifyDir. Trigger enter and stay refresh an entry, while exit or
 * RemoveCollidingCharacter drops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimplePathAvoid : MonoBehaviour {
	public bool _needPosModify = false;
	public bool modifyDir;
	public ASteinCharacterBase selfCharacter;
	
	public float totalForce = 0;
	/// <summary>
	/// Weight per ally: plus or minus 1 over the distance between the two characters.
	/// </summary>
	public Dictionary<ASteinCharacterBase, float> collidingCharacterList = new Dictionary<ASteinCharacterBase, float>();
	/// <summary>
	/// Half-width of the band around zero total force in which no position change is requested.
	/// </summary>
	public float modifyEclips = 0.1f;
	
	public bool needPosModify {
		get{return _needPosModify;}
		set{
				_needPosModify = value;
		}
	}
	
	void Start () {
		ASteinCharacterView scv = transform.GetComponent<ASteinCharacterView>();
		if(scv == null){
			return;
		}
		
		selfCharacter = scv.ownerCharacter;
	}
	
	void OnTriggerEnter(Collider other)  {
		CapsuleCollider c = other as CapsuleCollider;
		
		ASteinCharacterView cView = other.transform.GetComponent<ASteinCharacterView>();
		if(cView == null){
			return;
		}
		ASteinCharacterBase cChar = cView.ownerCharacter;
		
		// Characters of another camp are never added.
		if(cChar.campType != selfCharacter.campType){
			return;
		}
		
		// A repeated enter without an exit, for example from a second collider, overwrites the
		// existing entry.
		collidingCharacterList[cChar] = 0.0f;
		
		bool beforeMe = true;
		if(selfCharacter.GetTransform.position.x == cChar.GetTransform.position.x){
			beforeMe = selfCharacter.GetTransform.position.y > cChar.GetTransform.position.y;
		}
		else{
			beforeMe = selfCharacter.GetTransform.position.x > cChar.GetTransform.position.x;
		}
		
		collidingCharacterList[cChar] = (beforeMe ? 1 : -1) 
			/ Vector3.Distance(selfCharacter.GetTransform.position, cChar.GetTransform.position);
		
		UpdateState();
	}
	
	void OnTriggerStay(Collider other) {
		CapsuleCollider c = other as CapsuleCollider;
		
		ASteinCharacterView cView = other.transform.GetComponent<ASteinCharacterView>();
		if(cView == null){
			return;
		}
		ASteinCharacterBase cChar = cView.ownerCharacter;
		
		if(cChar.campType != selfCharacter.campType){
			return;
		}
		
		bool beforeMe = true;
		if(selfCharacter.GetTransform.position.x == cChar.GetTransform.position.x){
			beforeMe = selfCharacter.GetTransform.position.y > cChar.GetTransform.position.y;
		}
		else{
			beforeMe = selfCharacter.GetTransform.position.x > cChar.GetTransform.position.x;
		}
		collidingCharacterList[cChar] = (beforeMe ? 1 : -1) 
			/ Vector3.Distance(selfCharacter.GetTransform.position, cChar.GetTransform.position);
		
		UpdateState();
	}
	
	void OnTriggerExit(Collider other) {
		CapsuleCollider c = other as CapsuleCollider;
		
		ASteinCharacterView cView = other.transform.GetComponent<ASteinCharacterView>();
		if(cView == null){
			return;
		}
		ASteinCharacterBase cChar = cView.ownerCharacter;
		
		// The entry is removed if the character is of the same camp or is already tracked. Only
		// untracked characters of another camp are skipped.
		if(cChar.campType != selfCharacter.campType && !collidingCharacterList.ContainsKey(cChar)){
			return;
		}
		
		collidingCharacterList.Remove(cChar);
		
		UpdateState();
	}
	
	private void UpdateState(){
		totalForce = 0;
		foreach(float v in collidingCharacterList.Values){
			// Weights of 0.1 or less in size, that is allies 10 units or more away, are ignored.
			// Example: an ally with smaller x at 2 units (+0.5) and one with larger x at 4 units
			// (-0.25) sum to 0.25. That is outside the 0.1 band, so needPosModify and modifyDir
			// are both true.
			if(Mathf.Abs(v) > 0.1f){
				totalForce += v;
			}
		}
		if(-modifyEclips < totalForce && totalForce < modifyEclips){
			needPosModify = false;
		}else{
			needPosModify = true;
			modifyDir = totalForce > 0;
		}
	}
	
	public void RemoveCollidingCharacter(ASteinCharacterBase character){
		if(collidingCharacterList.ContainsKey(character)){
			collidingCharacterList.Remove(character);
		}
		
		UpdateState();
	}
	
	public void DisableCollider(){
		this.collider.enabled = false;
		foreach(ASteinCharacterBase chr in collidingCharacterList.Keys){
			// Removes this character from each tracked ally's list before emptying its own, so
			// neither side keeps a weight for the other.
			chr.characterView.pathAvoid.RemoveCollidingCharacter(selfCharacter);
		}
		collidingCharacterList.Clear();
	}
}
