// Replaces NGUI: RealTime, time that ignores Time.timeScale (from Time.realtimeSinceStartup).
using UnityEngine;

public static class RealTime
{
    static int mFrame = -1;
    static float mTime;
    static float mDelta;

    public static float time { get { return Time.realtimeSinceStartup; } }

    /// <summary>Real seconds between the previous frame and this one; 0 when the previous frame was not measured.</summary>
    public static float deltaTime
    {
        get
        {
            int frame = Time.frameCount;
            if (frame != mFrame)
            {
                float now = Time.realtimeSinceStartup;
                mDelta = frame == mFrame + 1 ? Mathf.Max(0f, now - mTime) : 0f;
                mFrame = frame;
                mTime = now;
            }
            return mDelta;
        }
    }
}
