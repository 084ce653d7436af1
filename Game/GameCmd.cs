/// <summary>
/// Message ids handled and sent by GameRolePlayer.
/// </summary>
public enum GameCmd : short
{
    RolePropertyUpdateCmd = MessageCommands.ROLE_PROPERTY_MESSAGE,
    IconChangeCmd = MessageCommands.ICON_CHANGE_MESSAGE,
    SellItemCmd = MessageCommands.ITEM_SELL_MESSAGE,
    RolebuyCmd = MessageCommands.ROLE_BUY_MESSAGE,
    RoleBuyResultCmd = MessageCommands.ROLE_BUY_MESSAGE,
    PlayerIconUpdateCmd = MessageCommands.ICON_UPDATE_MASSAGE,
}
