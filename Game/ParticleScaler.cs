/*
 * Before this object renders for a camera, pushes each child renderer's position, world scale and
 * the current camera's view matrix and its inverse into that renderer's material.
 */
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    public void OnWillRenderObject()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer render in renderers)
            SetParticleRenderer(render);
    }

    private void SetParticleRenderer(Renderer pr)
    {
        pr.material.SetVector("_Center", pr.transform.position);
        pr.material.SetVector("_Scaling", pr.transform.lossyScale);
        pr.material.SetMatrix("_Camera", Camera.current.worldToCameraMatrix);
        pr.material.SetMatrix("_CameraInv", Camera.current.worldToCameraMatrix.inverse);
    }
}
