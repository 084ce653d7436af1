/*
 * Keeps a HUD element pinned over a character. SetOwner picks the head mount bone, or the
 * character's own transform when that bone is missing. Init fetches the HUD and scene cameras.
 * Both must run before Update re-projects the point each frame.
 */
using UnityEngine;

//锚定在角色上面
public class HUDPosUpdater : MonoBehaviour
{
	private float Fomat;
	public Transform CharacterHeadPoint;
	public Camera sceneCam;
	public Camera hudCam;

	//额外偏移量
	public Vector3 offset;
	[Range(0, 3.0f)]
	public float scale = 1.10f;
	
	public void SetOwner(ASteinCharacterBase character){
		CharacterHeadPoint = character.FindBone (GameEffectProtocol.GetEffectMountNode(GameEffectProtocol.EffectMountPos.UponHeadPoint)); //寻找头部挂点
		if (CharacterHeadPoint == null) {
			Debug.LogWarning("SetOwner CharacterHeadPoint is NULL");
			CharacterHeadPoint = character.GetTransform;
		}
	}

	public void Init(){
		hudCam = CharacterHUDManager.GetInstance().hudCamera;
		sceneCam = SteinSceneCamManager.GetInstance().MainCamera._camera;
	}

	void Update()
	{
		//血条偏移矫正
		float adj = Fomat * Mathf.Pow(Vector3.Distance(CharacterHeadPoint.position, sceneCam.transform.position),-scale);
		//定位
		transform.position = WorldToUI(CharacterHeadPoint.position + offset);
		//尺寸矫正，只能用localScale修正，distance和depth都可能影响尺寸的动态变化
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Projects the world point to screen pixels with the scene camera, turns those pixels back
	/// into a world point through the HUD camera, and flattens z onto the HUD plane.
	/// </summary>
	public Vector3 WorldToUI(Vector3 point)
	{
		Vector3 screenPoint = sceneCam.WorldToScreenPoint(point);
		Vector3 result = hudCam.ScreenToWorldPoint(screenPoint);
		result.z = 0;
		return result;
	}
}
