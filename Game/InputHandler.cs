/*
 * Maps keys to actions and, on each frame, calls the action of every mapped key released that
 * frame; only Escape is mapped, to the SDK escape handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHandler : MonoBehaviour
{
    private Dictionary<KeyCode, SteinSimpleDele> _keyActionDic;
    private void Start()
    {
        _keyActionDic = new Dictionary<KeyCode, SteinSimpleDele>();
        _keyActionDic.Add(KeyCode.Escape, SDKConnecterRoot.HandleEscape);
    }

    // Update is called once per frame
    private void Update()
    {
        foreach (var item in _keyActionDic)
        {
            if (Input.GetKeyUp(item.Key))
            {
                item.Value();
            }
        }
    }
}
