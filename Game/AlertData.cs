/// <summary>
/// Payload for the alert popups; each popup reads only the fields it uses.
/// </summary>
public class AlertData
{
    /// <summary>
    /// alert content
    /// </summary>
    public string AlertContent = string.Empty;
    /// <summary>
    /// 自定义按钮文字
    /// </summary>
    public string BtnName_Ok;
    public string BtnName_Cancel;

    public object Data;

    /// <summary>
    /// Seconds before timed popups close themselves.
    /// </summary>
    public float lastTime;

    /// <summary>
    /// 点击确定按钮，回调函数
    /// </summary>
    public AlertDelegate OnOkHandler;
    public AlertDelegate OnCancelHandler;

    public AlertDelegate OnMaskHandler;
}
