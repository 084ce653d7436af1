/*
 * A single row in the mail list that shows one EmailInfomation. SetContentImpl removes this row's
 * handlers from the previous mail's events and then subscribes to the new mail, because the
 * container reuses rows. The row's icon, read mask and attachment tag are set from the mail's
 * state. They are updated again when the mail raises a state or attachment change for its own ID.
 * A click on the mask raises item event clickItem, which the list screen turns into opening the
 * mail.
 */
using UnityEngine;

public class GameMailItem :ASUIItemBase
{
    public enum GoodsItemClick :int
    {
        clickItem = 0,
    }

    /// <summary>
    /// The mail currently shown; its events feed the two handlers below.
    /// </summary>
    public EmailInfomation mailInfo;
    UILabel mailSendTime;
    UILabel mailSender;
    UILabel mailTitle;
    UISprite mailTagFrame;
    UISprite mailTagIcon;
    UISprite mailReadMask;
    UISprite mailImportanceTag;
    UISprite mailExtraTag;

    public override void SetContentImpl(object content)
    {
        // A null content keeps the previous mail and its subscriptions.
        if (content == null) return;
        EmailInfomation info = content as EmailInfomation;
        if (mailInfo != null)
        {
            mailInfo.OnmailStateChange -= HandleOnmailStateChange;
            mailInfo.OnmailExtraChange -= HandleOnmailExtraChange;
        }
        mailInfo = info;
        UpdatemailInfo(info);
    }

    /// <summary>
    /// Subscribes to the shown mail's events; SetContentImpl unsubscribes from the previously
    /// shown mail first.
    /// </summary>
    void UpdatemailInfo(EmailInfomation emailData)
    {
        emailData.OnmailStateChange += HandleOnmailStateChange;
        emailData.OnmailExtraChange += HandleOnmailExtraChange;
               
        mailSender.text = emailData.mailSenderName;
        mailTitle.text = emailData.mailTitle;
        // The send time is converted with SteinTime.JavaTimeStampToDate and shown as "yyyy-MM-dd".
        mailSendTime.text = SteinTime.JavaTimeStampToDate(emailData.mailSendTime).ToString("yyyy-MM-dd");
        // State 0 uses icon key 1 with no read mask. State 1 uses key 2 with the mask. In both,
        // the attachment tag follows extraGoods.Count. Any other state uses key 2 with the mask
        // and always hides the tag.
        if (emailData.state == 0)//0:未读     
        {
            if (emailData.extraGoods.Count > 0)
            {//有物品
                mailExtraTag.gameObject.SetActive(true);
            }
            else
            {//无物品
                mailExtraTag.gameObject.SetActive(false);
            }
            mailTagIcon.spriteName = HeroQualityGeneral.QUALITY_MAIL_ICOM_MAP[(sbyte)1];
            mailReadMask.gameObject.SetActive(false);
        }
        else if (emailData.state == 1)//1:已读未领取
        {
            if (emailData.extraGoods.Count > 0)
            {//有物品
                mailExtraTag.gameObject.SetActive(true);
            }
            else
            {//无物品
                mailExtraTag.gameObject.SetActive(false);
            }
            mailTagIcon.spriteName = HeroQualityGeneral.QUALITY_MAIL_ICOM_MAP[(sbyte)2];
            mailReadMask.gameObject.SetActive(true);
        }
        else//2:已读已领取 
        {
            mailTagIcon.spriteName = HeroQualityGeneral.QUALITY_MAIL_ICOM_MAP[(sbyte)2];
            mailReadMask.gameObject.SetActive(true);
            mailExtraTag.gameObject.SetActive(false);
        }
        // Only the value 1 shows the importance tag.
        if (emailData.mailImportant == 1)
        {
            mailImportanceTag.gameObject.SetActive(true);
        }
        else
        {
            mailImportanceTag.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The tag is hidden when this item's own mail reports no attachment and shown when it reports
    /// one; events from another mail are ignored.
    /// </summary>
    void HandleOnmailExtraChange(string curMail, bool curValue)
    {
        if (!curValue&&curMail == mailInfo.mailID)
        {
            mailExtraTag.gameObject.SetActive(false);
        }
        else if (curMail == mailInfo.mailID)
        {
            mailExtraTag.gameObject.SetActive(true);
        }
    }

    void HandleOnmailStateChange(string curMail, int curValue)
    {        
        // Only a positive state for this row's mail switches it to the read look. A change back to
        // 0 leaves the row as it is.
        if (curValue>0&&curMail == mailInfo.mailID)
        {
            mailReadMask.gameObject.SetActive(true);
            mailTagIcon.spriteName = HeroQualityGeneral.QUALITY_MAIL_ICOM_MAP[(sbyte)2];   
        }
    }
    void OnBtnMask()
    {
        // Raises item event clickItem to the container, which calls GameEmailUI.HandleOnItemEvent.
        InvokeItemEvent((int)GoodsItemClick.clickItem); //触发容器事件
    }     

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType,ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable://组装label
                SUILableWidget la = widget as SUILableWidget;
                switch (la.lable.name)
                {
                    case "mail_send_time":
                        mailSendTime = la.lable;
                        break;
                    case "mail_sender":
                        mailSender = la.lable;
                        break;
                    case "mail_title":
                        mailTitle = la.lable;
                        break;               
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite://组装Sprite
                SUISpriteWidget sp = widget as SUISpriteWidget;
                switch (sp.sprite.name)
                {
                    case "mail_tag_frame":
                        mailTagFrame = sp.sprite;
                        break;
                    case "mail_tag_icon":
                        mailTagIcon = sp.sprite;
                        break;
                    case "mail_read":
                        mailReadMask = sp.sprite;
                        break;
                    case "mail_extra_tag":
                        mailExtraTag = sp.sprite;
                        break;
                    case "mail_importance_tag":
                        mailImportanceTag = sp.sprite;
                        break;
                }
                break;
        }
    }
}
