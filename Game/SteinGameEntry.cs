/*
 * Unity entry component that configures the app, picks a platform-specific game starter and drives
 * the game core each frame. Awake runs app setup and the starter's Setup, and Start calls the
 * starter's Start. Update passes frame time to SteinGameCore, and quitting the application
 * terminates it.
 */
using UnityEngine;

public class SteinGameEntry : MonoBehaviour {
	private SGameStarterBase _gameStarter = null;
	
	public int frameRate = 30;

	protected void Awake()
	{
        AppSetup();
        _gameStarter = GetStarter();
		if(_gameStarter!=null)
			_gameStarter.Setup();
		else
        	Log.PrintError("Get Game starter FAILED!", Log.LogSource.None);

	}
	void Start () {
		if(_gameStarter!=null)
			_gameStarter.Start();
	}
	
	SGameStarterBase GetStarter()
	{
        // The editor is checked first, then the web player, then the runtime platform. Any other
        // platform returns null, which Awake logs as an error and Start then skips.
        if (Application.isEditor)
        {
            return new SEditorGameStarter();
        }


		if(Application.isWebPlayer)
		{
			return new SWebStarter();
		}
		
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
                return new SWinStandAloneStarter();
            case RuntimePlatform.Android:
                return new SAndroidGameStarter();
            case RuntimePlatform.IPhonePlayer:
                return new SIOSGameStarter();
        }
		
		return null;
	}

    void AppSetup()
    {
        // Applies the inspector frame rate (30 by default) and keeps the app running in the
        // background. GateKeeper is then initialized with the configured operator type.
        Application.targetFrameRate = frameRate;
        Application.runInBackground = true;
        GateKeeper.GetInstance().Init(SteinGameConfiger.GetInstance().operaterType);
    }
    

	// Update is called once per frame
	void Update () {
        SteinGameCore.GetInstance().FrameUpdate(Time.deltaTime);
	}

	void OnApplicationQuit()
	{
        SteinGameCore.GetInstance().Terminate();
	}

    /// <summary>
    /// The string argument is ignored.
    /// </summary>
    void OnAppDidBecomeActive(string str)
    {
        SteinGameCore.GetInstance().OnAppDidBecomeActive();
    }
}
