/*
 * Serializable body-part records and a named XML set type that groups them, along with parallel
 * lists of body-part index names and indices, for storage in an XML sets container.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class CreatureBodypartData
{
    public int bodypartIndex = 0;
    public string name = string.Empty;
    public BodypartMeshType meshType = BodypartMeshType.Normal;
    public string boneName = string.Empty;
}

[XmlInclude(typeof(SetDataBase))]
public class BodyStructSet : SetDataBase
{
    public List<string> BodypartIndexNameList = new List<string>();
    public List<int> BodypartIndexList = new List<int>();
    public List<CreatureBodypartData> bodyElementStruct = new List<CreatureBodypartData>();
}

public class BodyStructSetsData : XmlSetsDataBase<BodyStructSet>
{
}
