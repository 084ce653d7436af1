/*
 * Immediate-mode GUI panel that describes iTween and has a button that opens its documentation
 * site.
 */
using UnityEngine;

//Simple script to provide some general info regarding iTween via GUI
public class SampleInfo : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
        // BeginHorizontal and EndHorizontal must pair up, and they put the label and the button on
        // one row.
        GUILayout.BeginHorizontal();
        GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
        if (GUILayout.Button("http://itween.pixelplacement.com"))
        {
            // OpenURL hands the address to the system's default handler.
            Application.OpenURL("http://itween.pixelplacement.com");
        }
        GUILayout.EndHorizontal();
    }
}
