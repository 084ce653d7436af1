/*
 * Turns hero rows into HeroData records, stores them by heroId and serves them through one lazily
 * created instance. Two readers share the same field mapping. Names and descriptions are not in
 * the row itself: the row holds integer text ids that are looked up in GameHeroLangDataForm, so
 * that form is used whenever rows are read. InitAllData fills _dataMap from LoadAll, GetData and
 * GetAll read it, and Unload clears it.
 */
using System.Collections.Generic;

public class GameHeroDataForm : ASteinDataForm
{
    private GameHeroDataForm()
    { }

    private static GameHeroDataForm _instance = null;
    /// <summary>
    /// Filled with Add, so InitAllData must not run again before Unload, or the first heroId still
    /// in the map throws ArgumentException.
    /// </summary>
    protected Dictionary<int, HeroData> _dataMap = new Dictionary<int, HeroData>();

    // data key name
    public override string ItemKeyName
    { get { return "heroId"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_eastren; } }

    public static GameHeroDataForm GetInstance()
    {
        if( _instance == null )
        {
            _instance = new GameHeroDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        HeroData tmpData = new HeroData();

        // heroId
        tmpData.key = tmpData.heroId = ReadInt("heroId");
        // The column holds a text id, not the text; GetString turns it into the display name
        // through the hero language form.
        tmpData.heroName = GameHeroLangDataForm.GetInstance().GetString( ReadInt("heroName") );
        tmpData.heroType = ReadByte("heroType");
        tmpData.propertyType = ReadByte("propertyType");
        tmpData.positionType = ReadByte("positionType");
        tmpData.viewFlag = ReadByte("viewFlag");
        tmpData.immuneType = ReadByte("immuneType");
        tmpData.level = ReadByte("level");
        tmpData.combatCapacity = ReadInt("zhanDouLi");
        tmpData.coins = ReadInt("coins");
        tmpData.heroBipId = ReadInt("heroBipId");
        tmpData.heroModelId = ReadInt("heroModelId");
        tmpData.heroHeadId = ReadInt("heroHeadId");
        tmpData.heroActionId = ReadInt("heroActionId");
        tmpData.heroTuJianId = ReadInt("heroTuJianId");
        tmpData.speed = ReadFloat("speed");
        tmpData.attackIntervalModifier = ReadFloat("attSpeedAddRate");
        tmpData.teamSortIndex = ReadInt("teamSortIndex");
        // One read seeds both the base star and the current star. The int is cast to sbyte
        // unchecked, so a value outside -128..127 wraps: 200 becomes -56.
        tmpData.basicStar = tmpData.starLevel = (sbyte)ReadInt("basicStar");
        tmpData.skillIds = ReadIdList("skillIdStr", ',');
        tmpData.soulStoneId = ReadInt("lingHunShiId");
        tmpData.desc = GameHeroLangDataForm.GetInstance().GetString( ReadInt("heroDes") );
        tmpData.heroSize = ReadFloat("heroSize");
        tmpData.heroUIRotation = ReadFloat("uiRotation");
        tmpData.deathTriggerSkill = ReadInt("deadSkillId");
        tmpData.heroSoundList = ReadIdList("heroSoundList", ',');
        tmpData.sex = ReadSByte("sex");
        tmpData.ultraPauseTime = ReadMSTime("ultraPauseTime");
        tmpData.damageToEnergyRate = ReadInt("energyParameter");

        return tmpData;
    }

    /// <summary>
    /// Builds the same HeroData as InternalGetClientData, field for field. A column added to one
    /// reader must be added to the other, or the two paths give different records.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        HeroData tmpData = new HeroData();

        // heroId
        tmpData.key = tmpData.heroId = ReadInt("heroId");
        tmpData.heroName = GameHeroLangDataForm.GetInstance().GetString( ReadInt("heroName") );
        tmpData.heroType = ReadByte("heroType");
        tmpData.propertyType = ReadByte("propertyType");
        tmpData.positionType = ReadByte("positionType");
        tmpData.viewFlag = ReadByte("viewFlag");
        tmpData.immuneType = ReadByte("immuneType");
        tmpData.level = ReadByte("level");
        tmpData.combatCapacity = ReadInt("zhanDouLi");
        tmpData.coins = ReadInt("coins");
        tmpData.heroBipId = ReadInt("heroBipId");
        tmpData.heroModelId = ReadInt("heroModelId");
        tmpData.heroHeadId = ReadInt("heroHeadId");
        tmpData.heroActionId = ReadInt("heroActionId");
        tmpData.heroTuJianId = ReadInt("heroTuJianId");
        tmpData.speed = ReadFloat("speed");
        tmpData.attackIntervalModifier = ReadFloat("attSpeedAddRate");
        tmpData.teamSortIndex = ReadInt("teamSortIndex");
        tmpData.basicStar = tmpData.starLevel = (sbyte)ReadInt("basicStar");
        tmpData.skillIds = ReadIdList("skillIdStr", ',');
        tmpData.soulStoneId = ReadInt("lingHunShiId");
        tmpData.desc = GameHeroLangDataForm.GetInstance().GetString( ReadInt("heroDes") );
        tmpData.heroSize = ReadFloat("heroSize");
        tmpData.heroUIRotation = ReadFloat("uiRotation");
        tmpData.deathTriggerSkill = ReadInt("deadSkillId");
        tmpData.heroSoundList = ReadIdList("heroSoundList", ',');
        tmpData.sex = ReadSByte("sex");
        tmpData.ultraPauseTime = ReadMSTime("ultraPauseTime");
        tmpData.damageToEnergyRate = ReadInt("energyParameter");

        return tmpData;
    }

    /// <summary>
    /// Copies the values into a new list on each call, so the caller may sort or edit the list
    /// without touching _dataMap. The order is whatever the dictionary enumerates and is not
    /// guaranteed to follow heroId.
    /// </summary>
    public List<HeroData> GetAll()
    {
        List<HeroData> dataList = new List<HeroData>(_dataMap.Values);
        return dataList;
    }

    protected override void InitAllData()
    {
        List<IClientData> dataList = LoadAll();

        for( int i = 0; i < dataList.Count; ++i )
        {
            // Add throws ArgumentException on a heroId seen earlier, so a duplicate row stops
            // loading instead of replacing the first one, unlike the daily sign-in form.
            _dataMap.Add( dataList[i].key, dataList[i] as HeroData );
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public HeroData GetData( int id )
    {
        if( _dataMap.ContainsKey(id) )
        {
            return _dataMap[id];
        }
        else
        {
            // An unknown id is logged at normal level, not as an error, and null is returned for
            // the caller to handle.
            UnityEngine.Debug.Log("Get HeroData [" + id + "] Failed" );
            return null;
        }
    }
}
