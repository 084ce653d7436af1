/*
 * Opens and closes the scene UI and moves its camera in response to SceneUI commands. Opening
 * builds the scene UI object, hooks the caller's load listener and restores the camera position
 * cached at the last close. As a result, the view returns to where it was left.
 */
using UnityEngine;

public class SceneUIModule : ASteinModuleBase {
	public const int OP_OpenSceneUI = 0;
	public const int OP_CloseSceneUI = 1;
	public const int OP_MoveCarmer = 2;

	protected ASceneUI curSceneUI;
	protected float _posValue;

	private SceneUIView _sceneUIView;

	public class SceneUIId {
		/// <summary>
		/// Matches case 0 in GetSceneUI.
		/// </summary>
		public const int FunctionMenuSceneUIID = 0;
	}

	public SceneUIModule() {
	}

	#region Command Process
	protected override bool CanExecuteCommand() {
		return true;
	}

	protected override void OnCommandCached() {
	}

	protected override void ProcessCustomCommand(CustomModuleCommand command) {
		int op = command.operation;
	}

	protected void ProcessSceneUICommand(SceneUICommand command) {
		switch (command.operation) {
			case OP_OpenSceneUI:
			// command.param is the scene UI id; only 0 builds an object, and other ids give null.
			curSceneUI = GetSceneUI((int)command.param);
			_sceneUIView.OnSceneLoadEvent += command.sceneEventCallListener;
			_sceneUIView.LoadSceneUI(curSceneUI);
			// The view caches this position and applies it once the scene camera is set up after
			// loading.
			_sceneUIView.SetPosValue(GetPosValue());
			break;
			case OP_CloseSceneUI:
			// Read before closing, while the scene camera still exists, so the next open can
			// restore it.
			CachePosValue(_sceneUIView.GetPosValue());
			_sceneUIView.CloseSceneUI();
			Object.Destroy(curSceneUI.gameObject);
			break;
			case OP_MoveCarmer:
			if (_sceneUIView != null) {
				// param is cast to int and then to GameFunctionType; the camera jumps to that
				// building's position.
				GameFunctionType typee = (GameFunctionType)(int)command.param;
				float buildingPos = GameFunctionManager.GetInstance().GetBuildingPos(typee);
				_sceneUIView.SetPosValue(buildingPos);
			}
			break;
	}
		}

	protected override void InternalProcessCommand(AModuleCommandBase command) {
		switch (command.commandType) {
			case AModuleCommandBase.CommandType.Custom:
			ProcessCustomCommand(command as CustomModuleCommand);
			break;
			case AModuleCommandBase.CommandType.SceneUI:
			ProcessSceneUICommand(command as SceneUICommand);
			break;
	}
		}
		#endregion

		#region
	private int GetPosValueFromBuildingType() {
		return 0;
	}

	public float GetPosValue() {
		return _posValue;
	}

	public void CachePosValue(float newValue) {
		_posValue = newValue;
	}
	#endregion

	#region MessageHandler
	public override bool OnMessage(MessageBase message) {
		return false;
	}
	#endregion

	#region ModuleAPI
	public override SteinModuleId ModuleID {
		get { return SteinModuleId.SceneUI; }
	}
	#endregion

	#region MVC
	protected override void SetupModuleMVC() {
		base.SetupModuleMVC();
		_sceneUIView = GetView();
	}

	public SceneUIView GetView() {
		// Refreshes the field from the view singleton, which finds or creates the view.
		_sceneUIView = SceneUIView.GetInstance();
		return _sceneUIView;
	}

	#region SceneUI Factory
	private ASceneUI GetSceneUI(int uiid) {
		switch (uiid) {
			case 0:
			// A new GameObject parented under the view, with a FunctionMenuSceneUI component
			// ensured on it.
			ASceneUI sceneUI = SteinGeneralUtils.EnsureComponent<FunctionMenuSceneUI>(
				new GameObject("FunctionMenuSceneUI") {
					transform = {
						parent = _sceneUIView.transform
					}
				});
			return sceneUI;
		}
		return null;
	}
	#endregion
	#endregion
}
