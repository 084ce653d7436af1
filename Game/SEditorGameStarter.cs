using UnityEngine;

// NOTE: Used only if the platform is detected to be Unity Editor, must
// be started before all other game scripts run.
public class SEditorGameStarter : SGameStarterBase
{

	/// <summary>
	/// Editor starter: same flow as the device starters, but with a fixed resolution.
	/// </summary>
	public SEditorGameStarter(){ }

    public override void Setup()
    {
        SetupDebugTools();
    }

    public override void Start()
    {
        SteinResUrlUtils.SetUrlUtil(new EditorResUtils());
		QualitySettings.SetQualityLevel(6);

		//Multi-resolution adaptation
        UIRoot layer2D = SteinGUIManager.GetInstance().front2DDisplayer.GetComponent<UIRoot>();
		Resolution resolution = Screen.currentResolution;
        // Fixed 640 by 1136 in height, width order, so UI layout in the editor does not depend on
        // the monitor; only the 2D root is scaled here.
        ResolutionHelper.SetDeviceResolution(640,1136);
        
        
		layer2D.manualHeight = (int)ResolutionHelper.UIHeight;

        // default start
        StartGame(new GameStartParam());
        
    }

    private void SetupDebugTools()
    {
    }
}
