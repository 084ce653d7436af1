using System.Collections.Generic;

/// <summary>
/// Orders mails by send time, newest first.
/// </summary>
public class GameEmailCompare : IComparer<EmailInfomation>
{
    public int Compare(EmailInfomation x, EmailInfomation y)
    {
        return y.mailSendTime.CompareTo(x.mailSendTime);
    }
}
