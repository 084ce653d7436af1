/*
 * Singleton holding daily sign-in entries parsed from a server message. ProcessGetDailySigninInfo
 * replaces the stored entries and then sends the DailySignin module its Dailysigin_UI command.
 * GetAll copies the entries into a new list.
 */
using System.Collections.Generic;

public class DailySigninHelper
{
    private DailySigninHelper()
    {

    }

    private static DailySigninHelper _instance;
    protected Dictionary<int, DailySigninInfomation> dailySigninInfo = new Dictionary<int, DailySigninInfomation>();

    /// <summary>
    /// Creates the single instance on first call and returns it afterwards.
    /// </summary>
    public static DailySigninHelper GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DailySigninHelper();
        }
        return _instance;
    }

    public void ProcessGetDailySigninInfo(MessageBase message)
    {
        // Clearing first makes each message replace the previous entries rather than merge with
        // them.
        dailySigninInfo.Clear();
        // The leading byte is the entry count; each entry is read as short, byte, byte, byte, int,
        // int and keyed 1 to count. A count of 0 leaves the dictionary empty.
        byte endVal = message.readByte();
        for (int i = 1; i <= endVal; i++)
        {
            DailySigninInfomation dailySignin = new DailySigninInfomation();
            dailySignin.curDay = message.readShort();
            dailySignin.multipleRewards = message.readByte();
            dailySignin.needVipLevel = message.readByte();
            dailySignin.goodsType = message.readByte();
            dailySignin.goodsID = message.readInt();
            dailySignin.goodsCount = message.readInt();
            dailySigninInfo.Add(i, dailySignin);
        }
        // The module handles this command by refreshing the sign-in UI only if it is already open.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.DailySignin, (int)DailySigninModule.DailysigninMenu.Dailysigin_UI));
    }

    //对字典进行数据转换
    public List<DailySigninInfomation> GetAll()
    {
        // A new list on every call, so adding or removing items in it leaves the stored dictionary
        // unchanged; the entries themselves are shared.
        List<DailySigninInfomation> signDataList = new List<DailySigninInfomation>();
        signDataList.Clear();
        foreach (DailySigninInfomation item in dailySigninInfo.Values)
        {
            signDataList.Add(item);
        }

        return signDataList;
    }
}

public class DailySigninInfomation
{
    //当前第几天的签到信息
    public short curDay;
    /// <summary>
    /// Stored exactly as read from the message.
    /// </summary>
    public byte multipleRewards;
    public byte needVipLevel;
    public byte goodsType;
    public int goodsID;
    public int goodsCount;
}
