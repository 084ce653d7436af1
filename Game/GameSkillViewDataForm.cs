/*
 * Holds per-skill presentation data, such as action, effect, sound and camera shake values, read
 * from rows into a singleton map keyed by the id column. GameSkillDataForm attaches these records
 * to skills through GetData, so this form must be loaded first.
 */
using System.Collections.Generic;

public class GameSkillViewDataForm : ASteinDataForm
{
    private static GameSkillViewDataForm _instance;
    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    private GameSkillViewDataForm()
    {
    }

    public static GameSkillViewDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameSkillViewDataForm();
        }
        return _instance;
    }

    public override string ItemKeyName
    {
        get
        {
            return "id";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get
        {
            return SteinClientDataSource.Game;
        }
    }

    /// <summary>
    /// Copies each column straight into a SkillViewData; castScale is the only float field read.
    /// </summary>
    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        SkillViewData data = new SkillViewData();
        data.key = base.ReadInt(ItemKeyName);
        data.id = base.ReadInt(ItemKeyName);
        data.prepareAction =base.ReadInt("prepareAction");
        data.prepareEffect =base.ReadInt("prepareEffect");
        data.castAction =base.ReadInt("castAction");
        data.castEffect =base.ReadInt("castEffect");
        data.attackEffect =base.ReadInt("attackEffect");
        data.bulletEffect =base.ReadInt("bulletEffect");
        data.beHitEffect =base.ReadInt("beHitEffect");
        data.scopeEffect =base.ReadInt("scopeEffect");
        data.camShakeTime =base.ReadInt("camShakeTime");
        data.specialCastEffect =base.ReadInt("specialCastEffect");
        data.castScale =base.ReadFloat("castScale");
        data.castSound = base.ReadInt("castSound");
        data.beHitSound = base.ReadInt("beHitSound");
        return data;
    }

    /// <summary>
    /// Builds the same record as InternalGetClientData.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        SkillViewData data = new SkillViewData();
        data.key = base.ReadInt(ItemKeyName);
        data.id = base.ReadInt(ItemKeyName);
        data.prepareAction =base.ReadInt("prepareAction");
        data.prepareEffect =base.ReadInt("prepareEffect");
        data.castAction =base.ReadInt("castAction");
        data.castEffect =base.ReadInt("castEffect");
        data.attackEffect =base.ReadInt("attackEffect");
        data.bulletEffect =base.ReadInt("bulletEffect");
        data.beHitEffect =base.ReadInt("beHitEffect");
        data.scopeEffect =base.ReadInt("scopeEffect");
        data.camShakeTime =base.ReadInt("camShakeTime");
        data.specialCastEffect =base.ReadInt("specialCastEffect");
        data.castScale =base.ReadFloat("castScale");
        data.castSound = base.ReadInt("castSound");
        data.beHitSound = base.ReadInt("beHitSound");
        return data;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated id, ending the load at that record.
    /// </summary>
    protected override void InitAllData()
    {
        List<IClientData> list = LoadAll();
        foreach (IClientData item in list)
        {
            _dataMap.Add(item.key, item);
        }

    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    /// <summary>
    /// An id of -1 yields null without touching the map. Any other id must be present, because the
    /// indexer throws KeyNotFoundException when it is not.
    /// </summary>
    public SkillViewData GetData(int id)
    {
        if (id == -1) {
            return null;
        }
        return _dataMap[id] as SkillViewData;
    }
}
