/*
 * Loads per-hero, per-quality base attributes and skill lists from the DORIS source into a
 * two-level map of hero id, then quality. Each row becomes one HeroQualityPropertyData with
 * comma-separated id lists and a set of float stats. InitAllData creates the inner map the first
 * time a hero id appears and adds each quality under it. GetData indexes both levels and turns a
 * missing hero or quality into a logged error and null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameHeroQualityPropertyDataForm : ASteinDataForm
{
    private static GameHeroQualityPropertyDataForm _instance = null;

    private GameHeroQualityPropertyDataForm() { }

    protected Dictionary<int, Dictionary<int, IClientData>> _dataMap = new Dictionary<int, Dictionary<int, IClientData>>();

    public override string ItemKeyName
    {
        get
        {
            return "heroId";
        }
    }

    public static GameHeroQualityPropertyDataForm GetInstance()
    {
        if(_instance == null)
        {
            _instance = new GameHeroQualityPropertyDataForm();
        }
        return _instance;
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.DORIS; }
    }

    /// <summary>
    /// Unlike InternalProcessData, this reader takes magReduceRate, magReduce and hit from the
    /// basicDamageAddRate, basicDamageAdd and Hit columns. A column rename has to be applied to
    /// each reader separately.
    /// </summary>
    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        // Skill and outfit lists come from comma-separated columns via ReadIdList. Quality is read
        // as a byte and later becomes the inner map key.
        return new HeroQualityPropertyData()
        {
            heroId = this.ReadInt("heroId"),
            quality = this.ReadByte("quality"),
            openSkillId = this.ReadInt("openSkillId"),
            useSkillList = this.ReadIdList("useSkillListStr",','),
            skillList = this.ReadIdList("skillListStr",','),
            outfitIdStr = this.ReadIdList("outfitIdStr",','),
            basicPower = this.ReadFloat("basicPower"),
            basicAgility = this.ReadFloat("basicAgility"),
            basicBrains = this.ReadFloat("basicBrains"),
            maxHp = this.ReadFloat("basicHp"),
            physicalAtk = this.ReadFloat("basicPhiAtt"),
            magicAtt = this.ReadFloat("basicMagAtt"),
            physicialDef = this.ReadFloat("basicPhiDef"),
            magicDef = this.ReadFloat("basicMagDef"),
            hpRecover = this.ReadFloat("basicHpRecover"),
            mpRecover = this.ReadFloat("basicMpRecover"),
            evade = this.ReadFloat("basicEvade"),
            physicalCrit = this.ReadFloat("basicPhiCrit"),
            magicCrit = this.ReadFloat("basicMagCrit"),
            physicalArmor = this.ReadFloat("basicPreventPhiDef"),
            magicResistance = this.ReadFloat("basicPreventMagDef"),
            magReduceRate = this.ReadFloat("basicDamageAddRate"),
            damageReductionRate = this.ReadFloat("basicDamageReduceRate"),
            magReduce = this.ReadFloat("basicDamageAdd"),
            damageReduction = this.ReadFloat("basicDamageReduce"),

            heal = this.ReadFloat("basicHeal"),
            mpDecrease = this.ReadFloat("basicMpDec"),
            vampire = this.ReadFloat("basicXiXue"),
            hit = this.ReadFloat("Hit")
        };
    }

    /// <summary>
    /// Uses the same fields as InternalGetClientData, but reads the basicMagReduceRate,
    /// basicMagReduce and basicHit columns for magReduceRate, magReduce and hit.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        return new HeroQualityPropertyData()
        {
            heroId = this.ReadInt("heroId"),
            quality = this.ReadByte("quality"),
            openSkillId = this.ReadInt("openSkillId"),
            useSkillList = this.ReadIdList("useSkillListStr",','),
            skillList = this.ReadIdList("skillListStr",','),
            outfitIdStr = this.ReadIdList("outfitIdStr",','),
            
            basicPower = this.ReadFloat("basicPower"),
            basicAgility = this.ReadFloat("basicAgility"),
            basicBrains = this.ReadFloat("basicBrains"),
            maxHp = this.ReadFloat("basicHp"),
            physicalAtk = this.ReadFloat("basicPhiAtt"),
            magicAtt = this.ReadFloat("basicMagAtt"),
            physicialDef = this.ReadFloat("basicPhiDef"),
            magicDef = this.ReadFloat("basicMagDef"),
            hpRecover = this.ReadFloat("basicHpRecover"),
            mpRecover = this.ReadFloat("basicMpRecover"),
            evade = this.ReadFloat("basicEvade"),
            physicalCrit = this.ReadFloat("basicPhiCrit"),
            magicCrit = this.ReadFloat("basicMagCrit"),
            physicalArmor = this.ReadFloat("basicPreventPhiDef"),
            magicResistance = this.ReadFloat("basicPreventMagDef"),
            magReduceRate = this.ReadFloat("basicMagReduceRate"),
            damageReductionRate = this.ReadFloat("basicDamageReduceRate"),
            magReduce = this.ReadFloat("basicMagReduce"),
            damageReduction = this.ReadFloat("basicDamageReduce"),
            heal = this.ReadFloat("basicHeal"),
            mpDecrease = this.ReadFloat("basicMpDec"),
            vampire = this.ReadFloat("basicXiXue"),
            hit = this.ReadFloat("basicHit")
            
        };
    }

    protected override void InitAllData()
    {
        List<IClientData> datas = this.LoadAll();

        foreach(HeroQualityPropertyData data in datas)
        {
            // The first row for a hero creates its inner map, and later rows for that hero reuse
            // it.
            if(_dataMap.ContainsKey(data.heroId))
            {
            }
            else
            {
                _dataMap.Add(data.heroId,new Dictionary<int, IClientData>());
            }
            // The inner Add throws on a repeated hero and quality pair, so each pair may appear
            // only once. Rows (7,1), (7,2) and (9,1) give 7→{1,2} and 9→{1}.
            _dataMap[data.heroId].Add(data.quality, data);
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public HeroQualityPropertyData GetData(int heroId, int quality)
    {
        try
        {
            // A missing hero or a missing quality throws KeyNotFoundException inside the try. The
            // catch logs both keys and returns null, so callers must check for null.
            return _dataMap[heroId][quality] as HeroQualityPropertyData;
        }
        catch (Exception)
        {
            Debug.LogError("GameHeroQualityPropertyDataForm have no data heroId[" + heroId + "] quality["+quality+"]" );
            return null;
        }
    }
}
