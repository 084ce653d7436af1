/*
 * Contract for receiving FrameUpdate calls that carry a float delta time.
 */
using UnityEngine; 

public interface IUpdateListener
{
    void FrameUpdate(float deltaTime);
}
