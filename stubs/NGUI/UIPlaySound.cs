// Replaces NGUI: UIPlaySound, plays its clip when its object is clicked.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;

    void OnClick()
    {
        if (enabled && audioClip != null && volume > 0.01f)
            AudioSource.PlayClipAtPoint(audioClip, Vector3.zero, volume);
    }
}
