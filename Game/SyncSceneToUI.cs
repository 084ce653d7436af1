/*
 * Each frame, moves a UI transform to where a world anchor appears on screen. The scene camera
 * projects the anchor to screen space, and the UI camera maps that point back to world space with
 * z set to zero.
 */
using System;
using UnityEngine;

public class SyncSceneToUI : MonoBehaviour {

	private float Fomat;

	public Transform root;
	public Camera sceneCam;
	public Camera uiCam;
	public Transform UI;
	[Range(0, 3)]
	public float scale = 1.1f;

	public void Init() {
		Fomat = Vector3.Distance(root.position, sceneCam.transform.position);
		UI.localScale = Vector3.one;
	}

	void Update() {
		UI.position = WorldToUI(root.position);
	}

	public Vector3 WorldToUI(Vector3 point) {
		Vector3 temp = sceneCam.WorldToScreenPoint(point);
		Vector3 screenToWorldPos = uiCam.ScreenToWorldPoint(temp);
		screenToWorldPos.z = 0;
		return screenToWorldPos;
	}
}
