/*
 * Loads per-hero, per-star growth rates for strength, agility and intelligence from the DORIS
 * source into a map of hero id to a map of star to record. Both row readers read the same columns.
 * InitAllData groups rows by hero as they arrive, and GetData indexes both levels directly.
 */
using System;
using System.Collections.Generic;

public class GameHeroStarPropertyDataForm : ASteinDataForm
{
    private static GameHeroStarPropertyDataForm _instance = null;

    private GameHeroStarPropertyDataForm() { }

    protected Dictionary<int, Dictionary<int, IClientData>> _dataMap = new Dictionary<int, Dictionary<int, IClientData>>();

    public override string ItemKeyName
    {
        get
        {
            return "heroId";
        }
    }

    public static GameHeroStarPropertyDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameHeroStarPropertyDataForm();
        }
        return _instance;
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.DORIS; }
    }

    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        return new HeroStarPropertyData()
        {
            heroId = this.ReadInt("heroId"),
            star = this.ReadByte("star"),
            strengthGrowthRate = this.ReadFloat("growupPowerRate"),
            agilityGrowthRate = this.ReadFloat("growupAglityRate"),
            intelligenceGrowthRate = this.ReadFloat("growupBrainsRate")
        };
    }

    public override IClientData InternalProcessData()
    {
        return new HeroStarPropertyData()
        {
            heroId = this.ReadInt("heroId"),
            star = this.ReadByte("star"),
            strengthGrowthRate = this.ReadFloat("growupPowerRate"),
            agilityGrowthRate = this.ReadFloat("growupAglityRate"),
            intelligenceGrowthRate = this.ReadFloat("growupBrainsRate")
        };
    }

    protected override void InitAllData()
    {
        List<IClientData> datas = this.LoadAll();

        foreach (HeroStarPropertyData data in datas)
        {
            if (_dataMap.ContainsKey(data.heroId))
            {
            }
            else
            {
                _dataMap.Add(data.heroId, new Dictionary<int, IClientData>());
            }
            // Add throws if a hero lists the same star twice.
            _dataMap[data.heroId].Add(data.star, data);
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public HeroStarPropertyData GetData(int heroId, int star)
    {
        // Unlike the quality form, a missing hero or star is not caught here, so the
        // KeyNotFoundException reaches the caller.
        return _dataMap[heroId][star] as HeroStarPropertyData;
    }


}
