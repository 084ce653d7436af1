/*
 * Singleton MonoBehaviour between SceneUIModule and the scene view object. It opens a scene UI by
 * wiring load events and forwards those events to its own OnSceneLoadEvent listeners. It also
 * creates building title labels and passes camera positions through.
 */
using UnityEngine;

public class SceneUIView : MonoBehaviour {
	private static SceneUIView _sceneUIView;

	public SceneUISceneViewObject sceneView;
	public Camera UICamera;
	public UIRoot SceneUIRoot;

	protected ASceneUI _curSceneUI;

	public event SceneLoadEventDele OnSceneLoadEvent;

	#region Instantiate
	/// <summary>
	/// Uses an existing instance first, then an object named SceneUIRoot, and creates that object
	/// if neither exists.
	/// </summary>
	public static SceneUIView GetInstance() {
		if (_sceneUIView == null) {
			_sceneUIView = FindObjectOfType<SceneUIView>();
		}
		if (_sceneUIView == null) {
			GameObject gameObject = GameObject.Find("SceneUIRoot");
			if (gameObject == null) {
				gameObject = new GameObject("SceneUIRoot");
			}
			_sceneUIView = SteinGeneralUtils.EnsureComponent<SceneUIView>(gameObject);
		}
		return _sceneUIView;
	}
	#endregion

	void Start() {
		// Back-reference the scene view uses to create building labels.
		sceneView.sceneUIViewRoot = this;
	}

	#region interface
	/// <summary>
	/// 打开场景 
	/// </summary>
	public void LoadSceneUI(ASceneUI sceneUI) {
		if (sceneView == null) {
			Debug.LogError("DesktopSceneView is NULL");
			return;
		}
		_curSceneUI = sceneUI;
		// CloseSceneUI removes both handlers again, using _curSceneUI, so that field must still
		// hold this scene UI at close.
		sceneView.OnSceneLoadEvent += sceneUI.HandleOnSceneLoadEvent;
		sceneView.OnSceneLoadEvent += HandleOnSceneLoadEvent;
		sceneView.LoadSceneUI(sceneUI, UICamera);
	}

	/// <summary>
	/// 到main场景的转场最后一定要关掉场景，否则引擎会多一个eventsystem这个DESTROYED还存在的event system会导致打开新场景不能响应touch事件
	/// </summary>
	public void CloseSceneUI() {
		sceneView.OnSceneLoadEvent -= _curSceneUI.HandleOnSceneLoadEvent;
		sceneView.OnSceneLoadEvent -= HandleOnSceneLoadEvent;
		// Drops the listeners SceneUIModule added on open, so the next open starts with only its
		// own listener.
		OnSceneLoadEvent = null;
		sceneView.Release();
		SteinGeneralUtils.SteinFreeMem();
	}

	private void HandleOnSceneLoadEvent(SceneEventType eventType, float progress) {
		if (OnSceneLoadEvent != null) {
			OnSceneLoadEvent(eventType, progress);
		}
	}

	public void ClearEventListener() {
		OnSceneLoadEvent = null;
	}

	public GameObject CreateBuildingLable() {
		// Loads the label prefab from a Resources path and parents it under SceneUIRoot.
		GameObject gameObject = Instantiate(Resources.Load("SceneUIBuildingTitle")) as GameObject;
		gameObject.transform.parent = SceneUIRoot.transform;
		return gameObject;
	}

	public void SetPosValue(float posValue) {
		sceneView.SetCamPos(posValue);
	}

	public float GetPosValue() {
		return sceneView.GetCamPos();
	}
	#endregion
}
