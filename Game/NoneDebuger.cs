/*
 * Placeholder debuger that reports type None and draws nothing.
 */
using UnityEngine;

public class NoneDebuger : ASteinDebugerBase
{
    public override SteinDebugerType DebugerType
    {
        get { return SteinDebugerType.None; }
    }


    public override void DrawDebuger()
    {
    }
}
