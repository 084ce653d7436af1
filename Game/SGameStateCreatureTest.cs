/*
 * Placeholder state whose entry, update and exit do nothing; PreEnterCheck always allows entry.
 */
using UnityEngine;

public class SGameStateCreatureTest : AClientMainStateBase
{
    private SGameStateCreatureTest()
    {

    }

    private static SGameStateCreatureTest _instance = null;

    public static SGameStateCreatureTest GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SGameStateCreatureTest();
        }
        return _instance;
    }
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
    }

}
