/// <summary>
/// Message ids of the team info module.
/// </summary>
public enum TeamSubId : short
{
    reqChangeName = MessageCommands.CHANGE_ROLENAME_MESSAGE,
    reqChangeIcon = MessageCommands.ICON_CHANGE_MESSAGE,
}
