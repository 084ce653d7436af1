/*
 * Base for platform starters: subclasses supply Setup and Start, and StartGame logs the starter
 * type and starts the game core.
 */
using UnityEngine;

public abstract class SGameStarterBase
{
    public abstract void Setup();
    public abstract void Start();

    protected virtual void StartGame(GameStartParam param)
    {
        Log.Print("Starter ["+GetType()+"] StartGame");
        SteinGameCore.GetInstance().Startup();
    }
}

/// <summary>
/// Start parameter object with no members.
/// </summary>
public class GameStartParam
{
}
