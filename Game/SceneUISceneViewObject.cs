/*
 * Loads and tears down the 3D scene behind a scene UI. LoadSceneUI takes the owner's SceneId and
 * starts the base resource load. SetupScene then applies render settings, the camera, lightmaps,
 * pooled doodad loaders and widgets built from the scene's control data. Progress gives the main
 * resource a weight of 0.1 and the doodads 0.9. LoadComplete is raised only when no doodads, no
 * lightmap requests and no setup pass remain. Release undoes the setup, returns loaders to the
 * pool and frees the scene resource.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SceneUISceneViewObject : SceneViewObjectBase {
	public SceneUIView sceneUIViewRoot;

	/// <summary>
	/// Total doodads counted by SetLoadingCount, summed across SetupDoodads calls.
	/// </summary>
	private int SceneDoodadsNum;
	/// <summary>
	/// Doodads still loading; each loader's completion event decrements it.
	/// </summary>
	private int DoodadLoadingCount;
	private float _loadingProgress;
	/// <summary>
	/// True while SetupScene runs, which holds back LoadComplete until every widget's doodads have
	/// been counted.
	/// </summary>
	protected bool _requestingDoodads = false;
	private readonly float mainResLoadingWeight = 0.1f;
	private readonly float doodadsLoadingWeight = 0.9f;

	public Camera UICamera;
	public SteinCamera desktopViewCam;
	public SceneUIDraggableCam draggableCamera;
	/// <summary>
	/// Camera position kept by SetCamPos(float) so it can be applied once the scene camera is set
	/// up.
	/// </summary>
	protected float _cachedPos = 0f;


	protected ASceneUI _sceneOwner;
	protected List<SyncSceneToUI> titleLinkList = new List<SyncSceneToUI>();

	//====================================

	#region Interface
	public void LoadSceneUI(ASceneUI sceneUI, Camera UICam) {
		_sceneOwner = sceneUI;
		UICamera = UICam;
		TryLoadSceneRes(_sceneOwner.SceneId);
	}
	#endregion

	protected override void TryLoadSceneRes(int sceneResId) {
		base.TryLoadSceneRes(sceneResId);
	}

	#region SetupScene
	protected override void SetupScene(SteinSceneResData sceneData) {
		try {
			// Set first so loaders that finish during setup cannot complete the load before all
			// doodads are counted.
			_requestingDoodads = true;
			SetupSceneEnvirment(sceneData);
			SetupCamera(sceneData);
			SetupLightmap(sceneData);
			SetupDoodads(sceneData.DoodadRoot, sceneData.Doodads);
			AssembleWidget();
			_requestingDoodads = false;
			// Needed because the last loader may already have finished while the flag was still
			// set.
			TryLoadComplete();
		} catch (Exception e) {
			// An exception is logged and not rethrown; the steps after the failing one are
			// skipped.
			Debug.LogError(e.ToString());
		}
	}

	private void SetupSceneEnvirment(SteinSceneResData sceneData) {
		RenderSettings.fog = sceneData.fog;
		RenderSettings.fogColor = sceneData.fogColor;
		RenderSettings.fogDensity = sceneData.fogDensity;
		RenderSettings.fogMode = sceneData.fogMode;
		RenderSettings.fogStartDistance = sceneData.fogStartDistance;
		RenderSettings.fogEndDistance = sceneData.fogEndDistance;
		RenderSettings.ambientLight = sceneData.ambientLight;
		RenderSettings.skybox = sceneData.skybox;
	}

	private void SetupCamera(SteinSceneResData sceneData) {
		SceneCameraData camerdata = sceneData.GetComponent<SceneCameraData>();
		// Without SceneCameraData, the camera is left untouched and the cached position is not
		// applied.
		if (camerdata == null) {
			Debug.LogError("Scene root DOES NOT have a SceneCameraData!!");
			return;
		}
		desktopViewCam.gameObject.SetActive(true);
		desktopViewCam.ApplyCameraSetting(camerdata);
		desktopViewCam.SetupCameraTween(camerdata.camType, camerdata.GetCamParams(), true);
		// Drag bounds come from the scene root's transform.
		draggableCamera.rootForBounds = sceneData.transform;

		desktopViewCam._camera.rect = ResolutionHelper.SceneCamViewPort;
		// Applies the position cached by SetCamPos(float), for example one restored by
		// SceneUIModule on open.
		SetCamPos();
	}

	public void ResetSceneCamera() {
		SetupCamera(_sceneGO.GetComponent<SteinSceneResData>());
	}

	//需注意doodads上的组件
	private void SetupDoodads(GameObject doodadRoot, SteinSceneDoodadResData[] doodads) {
		// Counted before any loader starts, so a loader that completes at once cannot push the
		// count below the real remainder.
		SetLoadingCount(doodads.Length);
		foreach (SteinSceneDoodadResData doodad in doodads) {
			DoodadLoader loader = null;
			// Doodads tagged Terrain use the terrain loader; all others use the no-shadow loader.
			switch (doodad.gameObjectData.tag) {
				case "Terrain":
				loader = SteinObjectPoolManager.GetFromPool(typeof(DoodadLoaderTerrain)) as DoodadLoader;
				break;
				default:
				loader = SteinObjectPoolManager.GetFromPool(typeof(DoodadLoaderNoShadow)) as DoodadLoader;
				break;
			}
			loader.DoodadLoaderCompleteEvent += HandleDoodadLoaderCompleteEvent;
			loader.SetupLoader(doodadRoot, doodad);
			loader.StartLoader();
			// Kept so Release can return each loader to the pool.
			doodadLoaders.Add(loader);
		}
	}

	protected void HandleDoodadLoaderCompleteEvent(DoodadLoader loader) {
		DoodadLoadingCount--;
		// If the count reaches zero during SetupScene, this takes the progress branch, and
		// SetupScene then calls TryLoadComplete itself.
		if (DoodadLoadingCount == 0 && !_requestingDoodads) {
			TryLoadComplete();
		} else {
			InvokeSceneLoadEvent(SceneEventType.LoadingUpdate);
		}
	}

	protected override void TryLoadComplete() {
		// The load completes only after the last doodad, the last lightmap request and the setup
		// pass, whichever of them finishes last.
		if (DoodadLoadingCount == 0 && _lightMapRequestCount == 0 && !_requestingDoodads) {
			InvokeSceneLoadEvent(SceneEventType.LoadComplete);
			GuideSystem.GetInstance().OnLoadIntoMainSence();
		}
	}
	#endregion

	/// <summary>
	/// Order: render settings, lightmap and camera first, then title labels and their controls,
	/// then pooled loaders, the scene object and finally the scene resource.
	/// </summary>
	public void Release() {
		ClearEnvirmentSettings();
		ClearLightmap();
		ClearSceneCam();
		foreach (var link in titleLinkList) {
			Destroy(link.UI.gameObject);
			link.GetComponent<SceneUIControl>().Release();
		}
		titleLinkList.Clear();
		foreach (DoodadLoader loader in doodadLoaders) {
			SteinObjectPoolManager.PutToPool(loader);
		}
		doodadLoaders.Clear();
		Destroy(_sceneGO);
		_sceneOwner = null;
		_sceneData = null;
		if (_sceneResource != null) _sceneResource.Release();
		_sceneResource = null;
	}

	private void ClearEnvirmentSettings() {
		// Only fog on/off, ambient light and skybox are reset; fog color, density, mode and
		// distances keep the last scene's values.
		RenderSettings.fog = false;
		RenderSettings.ambientLight = Color.black;
		RenderSettings.skybox = null;
	}


	private void ClearSceneCam() {
		desktopViewCam.gameObject.SetActive(false);
	}

	#region progress
	private void SetLoadingCount(int count) {
		// Both counts add up across SetupDoodads calls, once for the scene and once for each
		// widget with doodads.
		SceneDoodadsNum += count;
		DoodadLoadingCount += count;
	}

	protected override void InvokeSceneLoadEvent(SceneEventType eventType) {
		switch (eventType) {
			case SceneEventType.LoadBegin:
			_loadingProgress = 0f;
			break;
			case SceneEventType.MainLoadComplete:
			_loadingProgress = mainResLoadingWeight;
			break;
			case SceneEventType.LoadingUpdate:
			// Example: 10 doodads with 4 still loading give DoodadsProgress 0.6, so progress is
			// 0.1 + 0.9 × 0.6 = 0.64. Other event types leave the value unchanged.
			_loadingProgress = mainResLoadingWeight + (doodadsLoadingWeight * DoodadsProgress);
			break;
		}
		base.InvokeSceneLoadEvent(eventType);
	}

	#region interface
	public override float LoadingProgress {
		get {
			return _loadingProgress;
		}
	}

	public float DoodadsProgress {
		// Fraction of the counted doodads that have finished, from 0 to 1.
		get { return (float)(SceneDoodadsNum - DoodadLoadingCount) / (float)SceneDoodadsNum; }
	}

	public override float Progress { get { return _loadingProgress; } }

	public override void ResetProgress() {
		_loadingProgress = 0f;
	}
	#endregion
	#endregion

	#region Scene Camera

	#region interface
	public void SetCamPos(float pos) {
		// Cached even when the draggable camera is missing, so SetupCamera can apply it later.
		_cachedPos = pos;
		if (draggableCamera != null) {
			draggableCamera.SetPos(pos, true);
		}
	}
	#endregion

	protected void SetCamPos() {
		if (draggableCamera != null) {
			draggableCamera.SetPos(_cachedPos, true);
		}
	}

	public float GetCamPos() {
		// Reads the live position from the draggable camera, not the cached value.
		return draggableCamera.GetPosValue();
	}
	#endregion

	#region assemble widget
	protected void AssembleWidget() {
		// Control data on the scene root lists widget objects with their doodads and title string
		// id.
		SteinSceneControlResData controlData = _sceneGO.GetComponent<SteinSceneControlResData>();
		if (controlData != null) {
			ASteinUIWidgetBase widget = null;
			foreach (var pair in controlData.Controls) {
				var data = pair.controlData;
				// Entries without a widget object are skipped entirely, including their doodads.
				if (data.widget == null) {
					continue;
				}
				// Each widget gets a DragSceneUICamera wired to this view's draggable camera.
				DragSceneUICamera drag = SteinGeneralUtils.EnsureComponent<DragSceneUICamera>(pair.controlData.widget);
				drag.draggableCamera = this.draggableCamera;
				SetupDoodads(pair.controlData.widget, pair.Doodads);
				switch (data.type) {
					case DynamicUIControlData.WidgetType.Button:
					{
						widget = new SUIButtonWidget(data, this._sceneOwner);
						// Only buttons with a child named building_title_anchor get a floating
						// title; the others just log a warning.
						Transform root = data.widget.transform.FindChild("building_title_anchor");
						if (root == null) {
							Debug.LogWarning(data.widget.name + " have no title anchor!!!");
						} else {
							SyncSceneToUI sync = SteinGeneralUtils.EnsureComponent<SyncSceneToUI>(data.widget);
							sync.root = root;
							sync.sceneCam = desktopViewCam._camera;
							sync.uiCam = this.UICamera;
							// The label is created under the view's SceneUIRoot and follows the
							// anchor through SyncSceneToUI; its text is looked up by TitleStrId.
							sync.UI = sceneUIViewRoot.CreateBuildingLable().transform;
							sync.UI.GetComponent<SceneUIBuildingTitle>().SetTitle(GameUIClientLangDataForm.GetInstance().GetString(pair.TitleStrId));
							sync.Init();
							// Recorded so Release can destroy the label and release its control.
							titleLinkList.Add(sync);

							SceneUIControl control2ui = SteinGeneralUtils.EnsureComponent<SceneUIControl>(data.widget);
							control2ui.Setup(data.widget.name, sync.UI.GetComponent<SceneUIBuildingTitle>(), _sceneOwner);
						}
					}
					break;
					case DynamicUIControlData.WidgetType.Container:
					widget = new SUIContainerWidget(data, this._sceneOwner);
					break;
					case DynamicUIControlData.WidgetType.Lable:
					widget = new SUILableWidget(data, this._sceneOwner);
					break;
					case DynamicUIControlData.WidgetType.ProgressBar:
					widget = new SUIProgressBarWidget(data, this._sceneOwner);
					break;
					case DynamicUIControlData.WidgetType.FilledSprite:
					widget = new SUIFilledSpriteWidget(data, this._sceneOwner);
					break;
					case DynamicUIControlData.WidgetType.Toggle:
					widget = new SUIToggleWidget(data, this._sceneOwner);
					break;
					case DynamicUIControlData.WidgetType.PopupList:
					widget = new SUIPopupListWidget(data, this._sceneOwner);
					break;
					case DynamicUIControlData.WidgetType.TextInput:
					widget = new SUIInputWidget(data, this._sceneOwner);
					break;
					case DynamicUIControlData.WidgetType.Sprite:
					widget = new SUISpriteWidget(data, this._sceneOwner);
					break;
					default:
					break;
				}
				// The owner is told about the widget first and then stores it.
				_sceneOwner.OnAutoWidgetAssebled(data.type, widget);
				_sceneOwner.AddWidget(widget);
			}
		}
	}
	#endregion
	//===================TEST================================
	public void OnTestBtn() {
		Debug.Log("OnTestBtn");
	}
}
