using System.Collections.Generic;

/// <summary>
/// The player's mails, filled by the mail list message and changed by the read and claim replies.
/// Pending while a mail is unread or holds an unclaimed attachment.
/// </summary>
public class GameEmailManager : IPending
{
    private static GameEmailManager _instance;

    private List<EmailInfomation> _roleEmail = new List<EmailInfomation>();

    private bool _havePending;

    public event SteinBoolChangeDele OnPendingStateChange;

    private GameEmailManager()
    {
    }

    public static GameEmailManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameEmailManager();
        }
        return _instance;
    }

    /// <summary>
    /// The manager's own list; the mail screen sorts it in place.
    /// </summary>
    public List<EmailInfomation> RoleEmail
    {
        get { return _roleEmail; }
    }

    public bool HavePending
    {
        get { return _havePending; }
    }

    public void Startup()
    {
        _roleEmail.Clear();
        UpdatePending();
    }

    public void Terminate()
    {
        _roleEmail.Clear();
        _havePending = false;
        OnPendingStateChange = null;
    }

    /// <summary>
    /// Replaces the list. Layout: short count, then per mail UTF id, byte state (0 unread, 1 read,
    /// 2 attachment claimed), byte important, UTF title, UTF content, UTF sender, long send time
    /// (Java milliseconds), byte goods count, and per goods byte type, int id, int count.
    /// </summary>
    public void ProcessMailListMessage(MessageBase message)
    {
        _roleEmail.Clear();
        short count = message.readShort();
        for (int i = 0; i < count; i++)
        {
            EmailInfomation mail = new EmailInfomation();
            mail.mailID = message.readUTF();
            mail.state = message.readByte();
            mail.mailImportant = message.readByte();
            mail.mailTitle = message.readUTF();
            mail.mailContent = message.readUTF();
            mail.mailSenderName = message.readUTF();
            mail.mailSendTime = message.readLong();
            byte goodsCount = message.readByte();
            mail.extraGoods = new List<ExtragoodsInfo>(goodsCount);
            for (int j = 0; j < goodsCount; j++)
            {
                ExtragoodsInfo goods = new ExtragoodsInfo();
                goods.goodsType = message.readByte();
                goods.goodsID = message.readInt();
                goods.goodsNum = message.readInt();
                mail.extraGoods.Add(goods);
            }
            mail.IsgetExtra = mail.extraGoods.Count > 0 && mail.state < 2;
            mail.OnmailTimeover += HandleOnmailTimeover;
            _roleEmail.Add(mail);
        }
        UpdatePending();
    }

    public void OnEmailRead(string emailID)
    {
        EmailInfomation mail = Find(emailID);
        if (mail != null && mail.state == 0)
        {
            mail.state = 1;
        }
        UpdatePending();
    }

    /// <summary>
    /// The claimed mail is kept for time seconds, then removed.
    /// </summary>
    public void OnEmailGetAttachment(string emailID, float time)
    {
        EmailInfomation mail = Find(emailID);
        if (mail != null)
        {
            // The state is set first: the detail screen reads it when IsgetExtra changes.
            mail.state = 2;
            mail.IsgetExtra = false;
            mail.StartCountDown(time);
        }
        UpdatePending();
    }

    private void HandleOnmailTimeover(string mailID)
    {
        EmailInfomation mail = Find(mailID);
        if (mail == null)
        {
            return;
        }
        _roleEmail.Remove(mail);
        UpdatePending();
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.GameEmail, (int)GameEmailModule.GameEmailCmd.RefreshNotifiedMail));
    }

    private EmailInfomation Find(string emailID)
    {
        return _roleEmail.Find(mail => mail.mailID == emailID);
    }

    private void UpdatePending()
    {
        bool havePending = _roleEmail.Exists(mail => mail.state == 0 || (mail.state == 1 && mail.extraGoods.Count > 0));
        if (havePending == _havePending)
        {
            return;
        }
        _havePending = havePending;
        if (OnPendingStateChange != null)
        {
            OnPendingStateChange(_havePending);
        }
    }
}
