/// <summary>
/// Reads one arena battle record in this order: record id, the challenger's outcome, two
/// timestamps, then the challenger and defender sides. It compares the challenger's roleId with the
/// local player's to set isChallengerFlag and to point myTeam and otherTeam at the right sides.
/// winFlag starts as the challenger's result and ends as the local player's, so a challenger loss
/// seen by the defender becomes true.
/// </summary>
public class ArenaFightHistoryItemData
{
    public int recordId;
    public long createTime;
    public long currentTime;
    public bool winFlag;
    /// <summary>
    /// true 我的队伍  false 敌方队伍
    /// </summary>
    public bool isChallengerFlag;
    public ArenaFightHistoryData challenger;
    public ArenaFightHistoryData defender;
    public ArenaFightHistoryData myTeam;
    public ArenaFightHistoryData otherTeam;

    public ArenaFightHistoryItemData()
    {

    }

    public void Init(MessageBase message)
    {
        recordId = message.readInt();
        winFlag = message.readBoolean();
        createTime = message.readLong();
        currentTime = message.readLong();
        //挑战方
        challenger = new ArenaFightHistoryData();
        challenger.Init(message, winFlag, true);
        //防守方
        defender = new ArenaFightHistoryData();
        defender.Init(message,!winFlag,false);
        if (challenger.roleId == GameRolePlayer.GetInstance().roleId)
        {
            isChallengerFlag = true;
            myTeam = challenger;
            otherTeam = defender;
        }
        else
        {
            isChallengerFlag = false;
            myTeam = defender;
            otherTeam = challenger;
        }
        winFlag = isChallengerFlag ? winFlag : !winFlag;
    }
}
