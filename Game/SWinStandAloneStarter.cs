/*
 * Windows standalone starter: Setup only checks for a non-editor Windows player, and Start builds
 * start parameters from the command line and starts the game.
 */
using UnityEngine;
using System;


public class SWinStandAloneStarter : SGameStarterBase
{
	public SWinStandAloneStarter() { }

    public override void Setup()
    {
        SetupWindows();
    }

    public override void Start()
    {
        StartGame(ParseCommandLine(Environment.GetCommandLineArgs()));
    }

    private void SetupWindows()
    {
        if (!Application.isEditor && Application.platform == RuntimePlatform.WindowsPlayer)
        {
        }
    }

    private GameStartParam ParseCommandLine(string[] commandLineParams)
    {
        // The first argument is the program path, so a length above 1 means extra arguments; both
        // branches return a fresh default parameter object.
        if (commandLineParams != null && commandLineParams.Length > 1)
        {
            for (int i = 0; i < commandLineParams.Length; i++)
            {
            }
            return new GameStartParam();
        }
        return new GameStartParam();
    }
}
