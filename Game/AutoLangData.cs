/*
 * Copies the text of each listed UI label into the client UI language table. Each label gets a
 * numeric key built from the module, the UI and its label index.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AutoLangInfo
{
    public UILabel lable;
    public int lableIndex;
}

public class AutoLangData : MonoBehaviour
{
    public SteinModuleId moduleId;
    public int UIID;
    public AutoLangInfo[] lableList;

    public void WriteToMainLangData(string path)
    {
        for (int i=0;i<lableList.Length;i++)
        {
            // Example: moduleId 2, UIID 3 and lableIndex 5 give 2305. Keys stay distinct only
            // while UIID is below 10 and lableIndex is below 100.
            int index = (int)moduleId * 1000 + UIID*100 + lableList[i].lableIndex;
            GameUIClientLangDataForm.GetInstance().WriteLangEntry(index, lableList[i].lable.text, path);
        }
    }
}
