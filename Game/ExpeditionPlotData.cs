
/// <summary>
/// Holds one expedition plot as read from a server message: index, defender role, name, icon,
/// level, reward state, pass flag and rewards. An unpassed plot is always forced to
/// CannotGetReward, whatever state was sent. The reward string is split on ';' into the main item
/// "type,quality,count", a coin count and a third count. The third reward exists only when its
/// count is above 0, and both extra rewards reuse the main item's quality. For example
/// "3,2,1;500;20" yields three rewards, while "3,2,1;500;0" yields two. The string needs at least
/// three segments, since segment 2 is always parsed.
/// </summary>
public class ExpeditionPlotData
{
    public byte index;
    public ExpeditionPlotRewardState rewardState;
    public bool isPass;
    public int roleId;
    public int iconId;
    public short roleLevel;
    public string roleName;
    public IReward[] rewards;

    public void InitData(MessageBase message)
    {
        index = message.readByte();
        roleId = message.readInt();
        roleName = message.readUTF();
        iconId = message.readInt();
        roleLevel = message.readShort();
        rewardState = (ExpeditionPlotRewardState)message.readByte();
        isPass = message.readBoolean();
        if (!isPass)
        {
            rewardState = ExpeditionPlotRewardState.CannotGetReward;
        }

        var rewardInfo = message.readUTF();
        ParseReward(rewardInfo);
    }

    private void ParseReward(string rewardInfo)
    {
        var rewardStrs = rewardInfo.Split(new char[] { ';' });

        //最后一个是龙麟币，确定该奖励存在够判定是几个
        int rewardLen = rewardStrs.Length;
        int firstNum = int.Parse(rewardStrs[2]);
        if (firstNum <= 0)
        {
            rewardLen = rewardLen > 2 ? 2 : rewardLen;
        }

        rewards = new IReward[rewardLen];
        RewardID rewardId;
        int quality;
        int num;
        IReward reward;

        //第一个是主奖励
        string itemStr = rewardStrs[0];
        string[] itemAttributes = itemStr.Split(new char[] { ',' });
        rewardId = (RewardID)byte.Parse(itemAttributes[0]);
        quality = int.Parse(itemAttributes[1]);
        num = int.Parse(itemAttributes[2]);
        reward = Reward.GetInstance().CreateReward(rewardId, quality, num);
        rewards[0] = reward;

        //第二个固定是金币
        rewardId = RewardID.Coin;
        num = int.Parse(rewardStrs[1]);
        reward = Reward.GetInstance().CreateReward(rewardId, quality, num);
        rewards[1] = reward;

        //最后一个是龙麟币 如果不存在这个奖励 num不大于0
        if (rewardLen > 2)
        {
            rewardId = RewardID.LongLin_Bi;
            num = int.Parse(rewardStrs[2]);
            reward = Reward.GetInstance().CreateReward(rewardId, quality, num);
            rewards[2] = reward;
        }
    }
}
