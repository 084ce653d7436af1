/// <summary>
/// Message codes the chapter module handles.
/// </summary>
public enum SteinMessageCode : short
{
    BoughtJoinTimes = MessageCommands.ROLE_BUY_JOIN_TIMES,
}
