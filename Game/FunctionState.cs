/*
 * Holds the client-side unlock state, usage count and display text of one game function. The state
 * is a signed byte where a larger value means more unlocked, so the unlock checks are plain
 * comparisons. FunctionStateManager creates these objects and writes state and count into them
 * through Update. The subclasses fill in name, description and icon, or the max count, in their
 * constructors.
 */
using UnityEngine;

public class FunctionState
{
    public enum FunctionType
    {
        None = 0,
        VIP,
        Level,
        Shop,
    }

    /// <summary>
    /// Order matters: None (-1) &lt; Lock (0) &lt; UnLockVisable (1) &lt; UnLockUse (2); the checks
    /// below use &gt;=, so a usable function also counts as visible.
    /// </summary>
    public const sbyte None = -1;
    public const sbyte Lock = 0;
    public const sbyte UnLockVisable = 1;
    public const sbyte UnLockUse = 2;
	
	private int _id;

    public FunctionState.FunctionType type;
    protected int _iconId;

    protected string _name = string.Empty;
    protected string _des = string.Empty;

    private sbyte _state = FunctionState.None;
    protected int _maxCount = -1;
    private int _count;

    public FunctionState(int id)
    {
        this._id = id;
    }

    public int ID
    {
        get { return this._id; }
    }
    public string Name
    {
        get { return this._name; }
        set { this._name = value; }
    }
    public string Des
    {
        get { return this._des; }
        set { this._des = value; }
    }

    public int IconId
    {
        get { return this._iconId; }
        set { this._iconId = value; }
    }

    public sbyte State
    {
        get
        {
            return this._state;
        }
    }

    public virtual int MaxCount
    {
        get { return this._maxCount; }
    }

    public int Count
    {
        get
        {
            return this._count;
        }
    }

    /// <summary>
    /// Overwrites both fields; when num is omitted the count becomes -1.
    /// </summary>
    public void Update(sbyte state, int num = -1)
    {
        this._state = state;
        this._count = num;
    }

    public bool IsUnLockShow
    {
        get
        {
            return this._state >= UnLockVisable;
        }
    }

    public bool IsUnLockUse
    {
        get
        {
            return this._state >= UnLockUse;
        }
    }

    /// <summary>
    /// True when num is at least the stored count, e.g. with count 3, num 3 or 5 passes and num 2
    /// fails.
    /// </summary>
    public bool IsCountOk(int num)
    {
        return num >= this._count;
    }

    /// <summary>
    /// A negative num skips the count check, so the default call tests only IsUnLockUse.
    /// </summary>
    public bool IsUnLockUseAndCountOk(int num = -1)
    {
        return num < 0 ? this.IsUnLockUse : this.IsUnLockUse && this.IsCountOk(num);
    }
}

public class LevelFunctionState : FunctionState
{
    private LevelFunctionData lvData;

    /// <summary>
    /// Name, description and icon come from the level function table; without a row for the id they
    /// keep their defaults of empty strings and 0.
    /// </summary>
    public LevelFunctionState(int id)
        : base(id)
    {
        this.lvData = LevelFunctionDataForm.GetInstance().GetData(id);

        if (this.lvData != null)
        {
            this._name = this.lvData.name;
            this._des = this.lvData.des;
            this._iconId = this.lvData.iconId;
        }
    }

    public int ConditionValue
    {
        get { return this.lvData.conditionValue; }
    }
}

public class VipFunctionState : FunctionState
{
    public sbyte VipLevel_UnLockShow;
    public sbyte VipLevel_UnLockUse;

    public VipFunctionState(int id)
        : base(id)
    {
        this.VipLevel_UnLockShow = VIP.GetInstance().GetVipLevel_OkState(id, FunctionState.UnLockVisable);
        this.VipLevel_UnLockUse = VIP.GetInstance().GetVipLevel_OkState(id, FunctionState.UnLockUse);

        // The max count is fixed from the VIP data current at construction; with no VIP data it
        // stays -1.
        this._maxCount = InitMaxCount();
    }

    private int InitMaxCount()
    {
        GameUserVipData data = VIP.GetInstance().CurVipData;
        if (data != null)
        {
            return data.GetMaxCount(this.ID);
        }

        return -1;
    }

    public sbyte GetVipLevel_OkState(sbyte state)
    {
        if (state == FunctionState.UnLockVisable)
        {
            return this.VipLevel_UnLockShow;
        }
        else if (state == FunctionState.UnLockUse)
        {
            return this.VipLevel_UnLockUse;
        }
        return -1;
    }
}
