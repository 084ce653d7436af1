using UnityEngine;
 
/// <summary>
/// Will be used when the game is running as web player, this starter need to
/// provide the start up function name.
/// </summary>
public class SWebStarter : SGameStarterBase
{
    public string WebStartFunctionName;
    public object StartFunctionParam;
    
	public SWebStarter(){ }

    public override void Setup()
    {
    }

    /// <summary>
    /// Never calls StartGame; startup is handed to the page's JavaScript function named by
    /// WebStartFunctionName.
    /// </summary>
    public override void Start()
    {
        if (Application.isWebPlayer)
        {
            Application.ExternalCall(WebStartFunctionName, StartFunctionParam);
        }
    }
    
}
