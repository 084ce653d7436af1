/*
 * Draws an on-screen debug panel through a debuger object picked by the inspector field
 * debugerType, and rebuilds that object when the field changes.
 */
using UnityEngine;

public class ClientDebugerUI : MonoBehaviour {
    public SteinDebugerType debugerType;

    private ASteinDebugerBase _debuger = null;

    void OnGUI()
    {
        TryInitDebuger();
        _debuger.DrawDebuger();
    }

    void TryInitDebuger()
    {
        // Comparing against the live type makes a change to debugerType take effect on the next
        // GUI pass.
        if (_debuger == null || _debuger.DebugerType!=debugerType)
        {
            _debuger = GetCurDebuger();
        }
    }

    ASteinDebugerBase GetCurDebuger()
    {
        // Resource gets the resource debuger; every other value falls back to the one that draws
        // nothing.
        switch (debugerType)
        {
            case SteinDebugerType.Resource:
                return new ResDebuger();
            default:
                return new NoneDebuger();
        }
    }

}
