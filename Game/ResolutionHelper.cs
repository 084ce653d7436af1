/*
 * Derives the UI height and the scene camera viewport from the device size. The device is scaled
 * to a fixed width of 1136, and a 640-high band is fitted vertically centred. Example: height 1536
 * and width 2048 give a UI height of 1536 × 1136 / 2048 = 852, a viewport height of 640 / 852 ≈
 * 0.751 and y ≈ 0.124.
 */
using UnityEngine;

public class ResolutionHelper 
{
    public const float DEFAULT_WIDTH = 1136;
    public const float DEFAULT_HEIGHT = 640f;
    static float _deviceHeight;
    static float _deviceWidth;
    static float _uiHeight;
    static Rect _viewPort;

    public static float UIHeight
    {
        get
        {
            return _uiHeight;
        }
    }

    public static Rect SceneCamViewPort
    {
        get
        {
            return _viewPort;
        }
    }

    /// <summary>
    /// Takes height before width; UIHeight and SceneCamViewPort hold default values until this
    /// runs.
    /// </summary>
    public static void SetDeviceResolution(float deviceHeight, float deviceWidth)
    {
        _deviceHeight = deviceHeight;

        _deviceWidth = deviceWidth;

        _uiHeight = deviceHeight * DEFAULT_WIDTH / deviceWidth;
        Debug.Log("SetDeviceResolution [" + deviceHeight + "][" + deviceWidth + "][" + UIHeight + "]");

        _viewPort = new Rect();
        _viewPort.width = 1;
        _viewPort.height = DEFAULT_HEIGHT / _uiHeight;
        _viewPort.y = (1 - _viewPort.height) / 2;
    }
}
