/// <summary>
/// Message ids handled and sent by GameLogic, the numbers of MessageCommands.
/// </summary>
public enum MessageId : short
{
    USER_LOGIN = MessageCommands.LOGIN_GAME_MESSAGE,
    QUEST_LIST = MessageCommands.QUEST_LIST,
    ROLE_DATA = MessageCommands.ROLE_DATA_MESSAGE,
    HERO_PROPERTY = MessageCommands.HERO_PROPERTY_MESSAGE,
    ITEM_LIST = MessageCommands.ROLE_ITEM_LIST_MESSAGE,
    USE_ITEM = MessageCommands.ITEM_USE_MESSAGE,
    ASSEMBLE_ITEM = MessageCommands.ITEM_ASSEMBLE_MESSAGE,
    ITEM_INCHANT = MessageCommands.HERO_OUTFIT_ENCHANT,
    PLOT_LIST = MessageCommands.ROLE_PLOTLIST_INIT,
    DAILY_QUESTS_LIST = MessageCommands.DAILY_QUEST_LIST,
    DAILY_QUESTS_DELIVER = MessageCommands.DAILY_QUEST_DELIVER,
    DAILY_QUESTS_UPDATE = MessageCommands.DAILY_QUEST_UPDATE,
    UPDATE_ITEM = MessageCommands.ITEM_LIST_UPDATE_MESSAGE,
    QUEST_UPDATE = MessageCommands.QUEST_UPDATE,
    QUEST_DELIVER = MessageCommands.QUEST_DELIVE,
    EXTRA_FUNCTION = MessageCommands.EXTER_FUNCTION_MESSAGE,
    EXTRA_FUNCTION_UPDATE = MessageCommands.EXTRA_FUNCTION_UPDATE_MESSAGE,
    ICON_LIST = MessageCommands.ICON_LIST_MASSAGE,
    HERO_EXP_UPGRADE = MessageCommands.HERO_EXP_UPDATE_MESSAGE,
    MAIL_LIST = MessageCommands.MAIL_LIST_MESSAGE,
    VIP_DEGREE = MessageCommands.PUSH_VIP_MESSAGE,
    /// <summary>
    /// The arena data a player gets on entering the arena (OpenArenaFunction sends it).
    /// </summary>
    ARENA_RECORD_LIST = MessageCommands.ARENA_DATA_MESSAGE,
    ACTIVITY_LIST = MessageCommands.ACTIVITY_INFO_MESSAGE,
    SHUT_DOWN_ACTIVITY = MessageCommands.ACTIVITY_SHUTDOWN_MESSAGE,
    RECEIVE_ACTIVITY_REWARD = MessageCommands.ACTIVITY_RECEIVE_REWARD,
    ADD_QUEST = MessageCommands.ROLE_QUEST_RECEIVE_MESSAGE,
    ITEM_ONE_KEY_INCHANT = MessageCommands.HERO_OUTFIT_ENCHANT_ALL,
    TIMING = MessageCommands.NOTIFY_TIME_MESSAGE,
    HERO_SUMMON = MessageCommands.ADD_HERO_MESSAGE,
    CLEAR_ELITE_PLOT = MessageCommands.CHAPTER_CLEARJOINTIMES_ELITE,
    EXPEDITION = MessageCommands.EXPEDITION_DATA_MESSAGE,
    JOIN_GAME = MessageCommands.JOIN_GAME_MESSAGE,
    BOUGHT_DIAMOND_LIST = MessageCommands.GET_RECHARGE_INFO_MESSAGE,
    BOUGHT_DIAMOND_RESULT = MessageCommands.UPDATE_RECHARGE_INFO,
    SERVER_NOTIFICATION = MessageCommands.SERVER_NOTIFICATION_MESSAGE,
    PHONE_INFO = MessageCommands.PHONE_INFO,
    GIFT_PACKAGE_REWARD_LIST = MessageCommands.GET_DAILY_SIGNIN_MESSAGE,
    /// <summary>
    /// The server's answer to JOIN_GAME. MessageCommands has no id for it; 82 is the first id
    /// after the highest one there.
    /// </summary>
    JOIN_GAME_BACK = 82,
}
