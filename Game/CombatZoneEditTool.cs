/*
 * Lays out a combat zone in the editor. CombatZoneTool holds a sizeX by sizeY grid of
 * CombatZoneGrid cells plus two lists of CombatUnitAnchor objects marking challenger and defender
 * unit spots, and draws both as gizmos. SetupSteinCombatZoneData copies into a SteinCombatZoneData
 * the zone's index, position, size, grids and anchor transforms, plus camera data when a
 * SteinCameraEditor is on the same object. CombatZoneTemplateData is an XML-serializable record of
 * the same zone and camera settings, grouped by CombatZoneTemplateSetsData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class CombatUnitAnchor : MonoBehaviour
{
	public CombatZoneTool combatZone;
	public bool isChallenger;
	/// <summary>
	/// Turns anchorRelativePos back into a world point: relative x goes to world z and relative z
	/// to world x, both scaled by GridSize.x, while y is used as is. With GridSize.x of 2, a
	/// relative (3,0,2) gives zone position plus (4,0,6).
	/// </summary>
	public Vector3 anchorPos
	{
		get
		{
			return combatZone.transform.position + new Vector3(CombatZoneGrid.GridSize.x * anchorRelativePos.z, anchorRelativePos.y, CombatZoneGrid.GridSize.x * anchorRelativePos.x);
		}
	}

	public Vector3 anchorRelativePos;

	void OnDrawGizmos()//画图，默认显示中心指示
	{
		//对应点位信息
		anchorRelativePos = transform.localPosition;
		Vector3 anchorTransPos = anchorRelativePos;
		anchorRelativePos.x = anchorTransPos.z / CombatZoneGrid.GridSize.x;
		anchorRelativePos.z = anchorTransPos.x / CombatZoneGrid.GridSize.y;

		if(isChallenger)
		{
			Gizmos.color = Color.blue;
		}else
		{
			Gizmos.color = Color.gray;
		}
		// The cube marks the spot half a unit up; the sphere one unit along the anchor's forward
		// shows which way it faces.
		Gizmos.DrawCube(anchorPos + new Vector3(0,0.5f,0),Vector3.one);
		Gizmos.DrawSphere(anchorPos + transform.forward.normalized+new Vector3(0,0.5f,0),CombatZoneGrid.GridSize.x / 4);
	}
}

[XmlInclude(typeof(SetDataBase))]
public class CombatZoneTemplateData:SetDataBase
{
	public string zoneName;
	public int index = 0;
	public Vector3 center;
	public Vector3 size;
	public int size2DX = 0;
	public int size2DZ = 0;
	//额外需求的CameraData,是CombatZoneEditor需要的属性，该方法会比较丑陋
	public SteinCameraType camType;
	//标准GameObject
	public CameraClearFlags clearFlags;
	public Color backgroundColor;
	public int cullingMask = 0;
	public bool orthographic = false;
	public float orthographicSize;
	public float fieldOfView;
	public float farClipPlane;
	public float nearClipPlane;
	public Quaternion rotation = new Quaternion();
	public Vector3 position;
	public List<CombatUnitTransform> challengerFront = new List<CombatUnitTransform>();
	public List<CombatUnitTransform> defenderFront = new List<CombatUnitTransform>();
}

public class CombatZoneTemplateSetsData:XmlSetsDataBase<CombatZoneTemplateData>
{

}

public class CombatZoneTool : MonoBehaviour
{
	public void RefreshNameByIndex()
	{
		// D2 pads to two digits, so index 3 gives CombatZone03.
		name = "CombatZone" + zoneIndex.ToString("D2");
	}

	public int zoneIndex = 0;
	public Vector3 zoneSize;
	public int sizeX = 0;
	public int sizeY = 0;
	public CombatZoneGrid[] grids;

	public List<CombatUnitAnchor> challengerTeamAnchor = new List<CombatUnitAnchor>();
	public List<CombatUnitAnchor> defenderTeamAnchor = new List<CombatUnitAnchor>();

	void OnDrawGizmos()//画图，默认显示中心指示
	{
		//指示Footing范围
		Gizmos.color = Color.white;
		// The grid's x count lies along world z, spaced by GridSize.x, and its y count along world
		// x, spaced by GridSize.y, matching how cells are drawn below.
		Gizmos.DrawWireCube(transform.position+new Vector3(CombatZoneGrid.GridSize.y*sizeY/2,0,CombatZoneGrid.GridSize.x*sizeX/2),new Vector3(sizeY*CombatZoneGrid.GridSize.y,0,sizeX*CombatZoneGrid.GridSize.x));
		//指示网格范围
		for(int i = 0; i < sizeX; i++)	Gizmos.DrawLine(transform.position+new Vector3(0,0,CombatZoneGrid.GridSize.x*i),transform.position+new Vector3(CombatZoneGrid.GridSize.y*sizeY,0,CombatZoneGrid.GridSize.x*i));
		for(int j = 0; j < sizeY; j++)	Gizmos.DrawLine(transform.position+new Vector3(CombatZoneGrid.GridSize.y*j,0,0),transform.position+new Vector3(CombatZoneGrid.GridSize.y*j,0,CombatZoneGrid.GridSize.x*sizeX));
		//画出SizeX，SizeZ里面各个grid的内容
		if(grids == null) return;
		foreach(var g in grids)
		{
			if(g.walkable)
			{
				Gizmos.color = new Color(0,1,0,0.5f);
			}else
			{
				Gizmos.color = new Color(1,0,0,0.5f);
			}
			Gizmos.DrawCube(g.center,new Vector3(CombatZoneGrid.GridSize.y,0,CombatZoneGrid.GridSize.x));
		}
	}
	//获取某个Grid
	public CombatZoneGrid GetGrid(int x,int y)
	{
		// Row-major lookup: with sizeX 4, cell (1,2) is index 9. There is no range check, so an
		// index outside the array throws.
		int index = sizeX * y + x;

		return grids[index];
		
	}
	//设置Grids的尺寸
	public void SetupGrids(int sizeX,int sizeY)
	{
		this.sizeX = sizeX;
		this.sizeY = sizeY;
		//Grids的赋值默认替换
		if(grids != null && grids.Length == sizeX*sizeY && (grids.Length == 0 || grids[grids.Length-1].position == new Vector2((grids.Length-1)%sizeX,(grids.Length-1)/sizeX)))  return;

		grids = new CombatZoneGrid[sizeX*sizeY];
		for(int i = 0; i < grids.Length; i++)
		{
			grids[i] = new CombatZoneGrid(gameObject);
			// The remainder gives the column and integer division gives the row.
			grids[i].position = new Vector2(i%sizeX,i/sizeX);
		}
	}

	public void RefreshGrids()
	{
		// Reapplies the stored sizes, which rebuilds the grids only when the array no longer fits
		// them.
		SetupGrids(sizeX,sizeY);
	}
	//把当前战斗场景数据存入SteinCombatZoneData
	public void SetupSteinCombatZoneData(SteinCombatZoneData zoneData)
	{
		zoneData.index = zoneIndex;
		zoneData.center = transform.position;
		zoneData.size = zoneSize;
		zoneData.size2DX = sizeX;
		zoneData.size2DZ = sizeY;
		zoneData.grids = grids;
		//队伍相关的信息
		SetupFront(zoneData.challengerFront,challengerTeamAnchor);
		SetupFront(zoneData.defenderFront,defenderTeamAnchor);
		//Camera信息
		SteinCameraEditor cam = GetComponent<SteinCameraEditor>();
		if(cam != null)
		{
			// CameraTool picks the tool for this editor's cameraType before the camera data is
			// collected and written.
			cam.CameraTool.SetCameraDataTo(zoneData);
		}
	}
	
	public void SetupFront(List<CombatUnitTransform> frontList,List<CombatUnitAnchor> anchorList)
	{
		//反复操作
		foreach(var ct in anchorList)
		{
			// Null entries are logged and skipped, so the remaining anchors are still added.
			if(ct == null)
			{
				Debug.LogError("BattleUnit AnchorList has NULL Anchor!");
				continue;
			}
			// Each entry stores the world anchor point, the grid-relative position from the last
			// gizmo pass, and the anchor's world rotation.
			frontList.Add(new CombatUnitTransform(ct.anchorPos,ct.anchorRelativePos,ct.transform.rotation));
		}
	}

	

	
}
