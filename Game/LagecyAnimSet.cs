/*
 * Named XML set holding parallel lists of animation names and their logic indices.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class LagecyAnimSet : SetDataBase
{
    public List<string> AnimNameList = new List<string>();
    public List<int> AnimLogicIndexList = new List<int>();
}

public class LagecyAnimSetsData : XmlSetsDataBase<LagecyAnimSet>
{
}
