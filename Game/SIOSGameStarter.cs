/*
 * iOS start-up: installs the iOS resource URL rules and logs the genuine-install flag and device
 * details. It then sets quality to the fixed index 6, sizes both UI roots from the screen
 * resolution and starts the game core with default parameters.
 */
using UnityEngine;

public class SIOSGameStarter : SGameStarterBase
{
	public SIOSGameStarter() { }

    public override void Setup()
    {
        // platform specified set up
    }

    public override void Start()
    {
        SteinResUrlUtils.SetUrlUtil(new IOSResUtils());
		AntiPiracy();
		CollectDeviceInfo();
		QualitySettings.SetQualityLevel(6);
		//Multi-resolution adaptation
		UIRoot layer2D = SteinGUIManager.GetInstance().front2DDisplayer.GetComponent<UIRoot>();
		// The front 2D root and the guide root get the same height, computed again from the
		// current resolution on each call.
		SetUIRootManualHeight(layer2D);

		UIRoot layerGuide = SteinGUIManager.GetInstance().guideDisplayer.GetComponent<UIRoot>();
		SetUIRootManualHeight(layerGuide);

		// default start
        StartGame(new GameStartParam());
    }

	/// <summary>
	/// Manual set UIRoot Height (the width is default)
	/// </summary>
	void SetUIRootManualHeight(UIRoot uiRoot)
	{
		Resolution resolution = Screen.currentResolution;
		
		// Height is passed first and width second; UIHeight is read only after this call.
		ResolutionHelper.SetDeviceResolution(resolution.height, resolution.width);
		uiRoot.manualHeight = (int)ResolutionHelper.UIHeight;
		Debug.Log("uiRoot.manualHeight["+uiRoot.manualHeight+"]");
	}
	
	protected void AntiPiracy()
	{
		// The flag is only logged; nothing acts on it.
		Log.Print(string.Format("Application.genuine[{0}]",Application.genuine));
		if(!Application.genuine)
		{
		}
	}
	protected void CollectDeviceInfo()
	{
		string deviceModle = SystemInfo.deviceModel;
		string deviceName = SystemInfo.deviceName;
		DeviceType deviceType = SystemInfo.deviceType;
		int systemMemSize = SystemInfo.systemMemorySize;
		int graphicsMemSize = SystemInfo.graphicsMemorySize;

		// The collected values are only written to the log.
		Debug.Log("deviceModle["+deviceModle+"]deviceName["+deviceName+"]deviceType["+deviceType
		          +"]systemMemSize["+systemMemSize+"]graphicsMemSize["+graphicsMemSize+"]");
	}
}
