/*
 * Stretches a particle system's length scale to a given distance, keeping the sign the prefab was
 * authored with; the trailing variant also moves itself along local z to the new length.
 */
using UnityEngine;

/// <summary>
/// 特效长度根据目标距离调整
/// </summary>
public class AdjustScaleElementObj : MonoBehaviour {

    /// <summary>
    /// true表示大于0,否则小于0
    /// </summary>
    public bool isPositivePos = true;
    public float proportion = 1.0f;
	
	/// <summary>
	/// 重设长度
	/// </summary>
	/// <param name="distance"></param>
	public void ResetScaleLength(float distance)
	{
		ParticleSystem childPs = this.GetComponent<ParticleSystem>();
		ParticleSystemRenderer childRender = childPs.renderer as ParticleSystemRenderer;
		float defaultLength = childRender.lengthScale;
		// The sign comes from the authored scale: default -2, distance 4 and proportion 1 give -4.
		int useState = defaultLength > 0 ? 1 : -1;
		childRender.lengthScale = distance * useState * proportion;

        if (!isPositivePos) // 尾拖粒子预制特殊处理
        {
            Vector3 v = new Vector3(0, 0, childRender.lengthScale);
            this.transform.localPosition = v;
        }
	}
}
