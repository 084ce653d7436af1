/// <summary>
/// Operations of a SceneUICommand (SceneUIModule.OP_*).
/// </summary>
public enum SceneModuleCommand
{
    Enter = SceneUIModule.OP_OpenSceneUI,
    Close = SceneUIModule.OP_CloseSceneUI,
}
