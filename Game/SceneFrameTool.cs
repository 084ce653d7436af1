using UnityEngine;

/// <summary>
/// Finds the tools of the loaded scene.
/// </summary>
public class SceneFrameTool
{
    /// <summary>
    /// The scene's camera editor, or null when the scene has none.
    /// </summary>
    public static SceneCameraEditor GetCameraEditor()
    {
        return Object.FindObjectOfType(typeof(SceneCameraEditor)) as SceneCameraEditor;
    }
}
