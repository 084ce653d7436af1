/*
 * The mail module registers the mail list and mail detail screens and handles server replies for
 * read (35), delete (36) and attachment claim (37). It sends read and claim requests that carry
 * the mail ID. Successful replies are passed to GameEmailManager, and failed ones show the error
 * code through AlertHelper. The custom RefreshNotifiedMail command re-sorts the list screen, but
 * only when that screen is open.
 */
using UnityEngine;
public class GameEmailModule : ASteinUIModuleBase
{
        public override SteinModuleId ModuleID { get { return SteinModuleId.GameEmail; } }
		public override bool UseUICache{get { return true; }}
    public enum GameEmailCmd : int
    {
        RefreshNotifiedMail = 0//进入模块刷新未通知的邮箱
    }
    public class GameEmailMenu
    {
        /// <summary>
        /// Menu ids used as UIRegist keys and in UIControlCommand calls from the screens.
        /// </summary>
        public const int GameEmailUI = 0;
        public const int EmaildetailUI = 1;
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        switch (command.operation)//得到消息指令
        {
            case (int)GameEmailCmd.RefreshNotifiedMail:
                // GetOpennedUi is cast with as, so a screen that is not open (or not a
                // GameEmailUI) gives null and the refresh is skipped.
                GameEmailUI ui0 = GetOpennedUi((int)GameEmailMenu.GameEmailUI) as GameEmailUI;
                if (ui0 != null) 
                {
                    ui0.RefreshNotifiedMail();
                }
                break;
        }
    }

    protected override void RegistUIs()
    {
        UIRegist.Add((int)GameEmailMenu.GameEmailUI, new UIRegisttryData("GameEmail_UI", typeof(GameEmailUI)));//注册UI
         UIRegist.Add((int)GameEmailMenu.EmaildetailUI, new UIRegisttryData("MailDetail_UI", typeof(MailDetailUI)));//注册UI
    }
    /// <summary>
    /// Returns true for ids 35, 36 and 37 and false for any other command id.
    /// </summary>
    public override bool OnMessage(MessageBase message)
    {
        bool processed = true;
        switch (message.commandId)
        {
            case 35:
                this.ProcessMailReadMessage(message);
                break;
            case 36:
                this.ProcessMailDeleteMessage(message);
                break;
            case 37:
                this.ProcessMailReceiveAttachMessage(message);
                break;
            default: processed = false; break;
        }

        return processed;
    }   
    
    protected void ProcessMailReadMessage(MessageBase message)
    {
        // A result byte of 0 means failure and is followed by an int error code. Any other value
        // is followed by the mail ID.
        byte results = message.readByte();
        if (results == 0)
        {//阅读失败
            int eCode = message.readInt();
            AlertHelper.ShowAlert(eCode);
        }
        else  
        {//阅读成功
            string emailID = message.readUTF();
            GameEmailManager.GetInstance().OnEmailRead(emailID);
        }
    } 

    protected void ProcessMailDeleteMessage(MessageBase message)
    {
        // Reads the error code and does nothing else with it.
        int eCode = message.readInt();
    }

    protected void ProcessMailReceiveAttachMessage(MessageBase message)
    {
        byte results = message.readByte();
        if (results == 1)
        {//领取成功
            string emailID = message.readUTF();
            // readLong() / 1000 divides as a long before the result becomes a float, so
            // milliseconds are cut to whole seconds. Example: 1500 gives 1.0.
            float time = message.readLong() / 1000;
            GameEmailManager.GetInstance().OnEmailGetAttachment(emailID, time);
        }
        else
        {//领取失败
            int eCode = message.readInt();
            AlertHelper.ShowAlert(eCode);
        }
    }

    public void SendReadmailMessage(string mailID)
    {
        // Message 35 carries only the mail ID; the reply comes back to ProcessMailReadMessage.
        MessageBase message = NetworkManager.GetInstance().GetMessage(35);
        message.writeUTF(mailID);
        NetworkManager.GetInstance().SendMessage(message);
    }

    public void SendGetextraMessage(string mailID)
    {
        // Message 37 carries only the mail ID; the reply is handled by
        // ProcessMailReceiveAttachMessage.
        MessageBase message = NetworkManager.GetInstance().GetMessage(37);
        message.writeUTF(mailID);
        NetworkManager.GetInstance().SendMessage(message);
    }    

}
