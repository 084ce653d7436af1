/*
 * Debug panel whose DrawDebuger, called each GUI pass, shows three fixed-position buttons. Two
 * step the quality level up or down and one dumps the popup UI stack to the log. It also keeps a
 * resource type and id with string accessors, plus helpers that fetch a resource to print or
 * instantiate it.
 */
using UnityEngine;
using System.Collections;

public class ResDebuger : ASteinDebugerBase
{
    public override SteinDebugerType DebugerType
    {
        get { return SteinDebugerType.Resource; }
    }

   
    SteinResType resType = SteinResType.None;
    int resId = 0;
    

    GUIStyle fontStyle = new GUIStyle();
    public override void DrawDebuger()
    {
        if (GUI.Button(new Rect(50, 50, 50, 50), "IncreaseQual"))
        {
            // Passing true also applies the expensive quality changes; the log shows the new
            // level's index and its name.
            QualitySettings.IncreaseLevel(true);
            Debug.Log("QualitySettings Level[" + QualitySettings.GetQualityLevel() +
                "][" + QualitySettings.names[QualitySettings.GetQualityLevel()] + "]");
        }
        if (GUI.Button(new Rect(50, 150, 50, 50), "DecreaseQual"))
        {
            QualitySettings.DecreaseLevel(true);
            Debug.Log("QualitySettings Level[" + QualitySettings.GetQualityLevel() +
                "][" + QualitySettings.names[QualitySettings.GetQualityLevel()] + "]");
        }

        if(GUI.Button(new Rect(50, 250, 50, 50),"Print UI Stack"))
        {
            Debug.Log("Print PopupUIStack Begin +++++++++++++++++");
            foreach(ASteinUIBase ui in PopupUIStack.GetInstance().uiList)
            {
                Debug.Log("PopupUIStack UI[" + ui.GetType() + "]" );
            }
            Debug.Log("Print PopupUIStack End ----------------");
        }
        

    }
    string TypeStr
    {
        get { return ((int)resType).ToString(); }
        // int.Parse throws on non-numeric text, and any integer is cast to the enum even if no
        // member has that value.
        set { resType = (SteinResType)(int.Parse(value)); }
    }

    string ResIdStr
    {
        get { return resId.ToString(); }
        // On bad input TryParse sets resId to 0.
        set { int.TryParse(value, out resId); }
    }

    void ApplyMesh(SteinResType type,int id)
    {
        Debug.Log("ApplyMesh[" + id + "]");
        ASteinResourceBase res = SteinResourceManager.GetInstance().GetResource(type, id);

        res.PrintResContent();
    }

    void ApplyDoodad(SteinResType type,int id)
    {
        // Always asks for a Doodad resource whatever the type argument is, then instantiates its
        // main asset.
        AAssembleResourceBase doodadRes = SteinResourceManager.GetInstance().GetResource(SteinResType.Doodad, id)
                            as AAssembleResourceBase;
        GameObject.Instantiate(doodadRes.MainRes as Object);
    }
}
