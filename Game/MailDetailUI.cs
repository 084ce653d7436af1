/*
 * A popup that shows one mail in full, with its attachment goods and a claim button. OnOpen takes
 * the mail as its parameter, keeps it in _mailData, and fills the labels and attachment container.
 * The claim button appears only when the mail has attachments, and it is enabled while the state
 * is 0 or 1. Pressing it sends the claim request through the module and closes the popup. Closing
 * in any way sends RefreshNotifiedMail to the mail module, so an open list re-sorts and redraws.
 */
using UnityEngine;

public class MailDetailUI : AStein2DUIBase
{
    public override float Thickness { get { return 10; } }

    public override SteinUILayer ownerLayer { get { return SteinUILayer.FrontAlert; } }

    UILabel mailContent;
    UILabel mailTitle;
    UILabel mailSendTime;
    UILabel mailSender;
    UILabel btnName;
    SUIFactoryContainer extraContainer;
    UIScrollView scrollView;
    /// <summary>
    /// The mail passed to OnOpen; OnBtnConfirm and the attachment handler read it.
    /// </summary>
    EmailInfomation _mailData;
    protected override void ManualAssembleUI()
    { 
        
    }

    private GameEmailModule Module
    {
        get { return _module as GameEmailModule; }
    }    

    protected override void InitUI()
    {        
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget la = widget as SUILableWidget;
                switch (la.lable.name)
                {
                    case "mail_send_content":
                        mailContent = la.lable;
                        break;
                    case "mail_send_time":
                        mailSendTime = la.lable;
                        break;
                    case "mail_sender":
                        mailSender = la.lable;
                        break;
                    case "mail_title":
                        mailTitle = la.lable;
                        break;
                    case "btn_des":
                        btnName = la.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container://组装container
                SUIContainerWidget container = widget as SUIContainerWidget;
                extraContainer = container.container;
                extraContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ExtragoodsItem>(LoadGameObject("ExtragoodsItem")));           
                break;
        }
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);       
        // The parameter is cast with as, and UpdatemailDetail uses the result without a null
        // check.
        EmailInfomation mailData = param as EmailInfomation;
        _mailData = mailData;
        UpdatemailDetail(mailData);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        // Runs on every close, whether by the mask or the confirm button.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.GameEmail,(int)GameEmailModule.GameEmailCmd.RefreshNotifiedMail));
    }

    void UpdatemailDetail(EmailInfomation mailData)
    {       
        GameObject scrollObj = GetGameObjectInChildren("scroll_view");
        scrollView = scrollObj.GetComponent<UIScrollView>();//关联scrollview
        // The scroll view is fetched and reset to its start on each open, so a new mail is not
        // shown scrolled.
        scrollView.ResetPosition();

        // Removed before it is added, so a mail opened several times holds this handler once.
        mailData.OnmailExtraChange -= HandleOnmailExtraChange;
        mailData.OnmailExtraChange += HandleOnmailExtraChange;      
        GameObject extrafather = GetGameObjectInChildren("extra_goods");
        GameObject father = GetGameObjectInChildren("btn_confirm");
        UIButton btn = father.GetComponent<UIButton> ();
        btn.disabledColor.r = 0;
        if (mailData.extraGoods.Count > 0)
        {//有物品  
            // States 0 and 1 enable the button with text 210. Any higher state disables it with
            // text 1155.
            if (mailData.state <= 1)//未领取则可领取
            {
                btn.isEnabled = true;
                btnName.text = ManualLangCommon.GetString(210);
            }
            else//已经领取则不可
            {
                btn.isEnabled = false;
                btnName.text = ManualLangCommon.GetString(1155);
            }
            father.SetActive(true);
            extrafather.SetActive(true);
            extraContainer.SetContents(mailData.extraGoods.ToArray());//设置container数据
            extraContainer.Reposition();
        }
        else
        {//无物品        
            // Without attachments, both the goods area and the confirm button are hidden.
            extrafather.SetActive(false);
            father.SetActive(false);
        }
        
        mailTitle.text = mailData.mailTitle;
		mailContent .text = mailData.mailContent;
		mailSendTime.text = SteinTime.JavaTimeStampToDate(mailData.mailSendTime).ToString("yyyy-MM-dd");
		mailSender.text = mailData.mailSenderName;
        // The sender label is placed at x 200, 300 units below the content label's local y.
        mailSender.transform.localPosition = new Vector3(200, mailContent.transform.localPosition.y - 300,0);
		
    }

    void HandleOnmailExtraChange(string curMail, bool curValue)
    {
        GameObject father = GetGameObjectInChildren("btn_confirm");
        UIButton btn = father.GetComponent<UIButton>();
        // Rechecks _mailData.state rather than the event's arguments, so the button follows the
        // stored mail whatever mail ID and value the event carries.
        if (_mailData.state <= 1)//未领取则可领取
        {
            btn.isEnabled = true;
            btnName.text = ManualLangCommon.GetString(210);
        }
        else//已经领取则不可
        {
            btn.isEnabled = false;
            btnName.text = ManualLangCommon.GetString(1155);
        }
    }
    void OnBtnMask()
    {
        Close();
    }
    void OnBtnConfirm()
    {
        // The claim request is sent and the popup closes at once; the reply is handled later in
        // GameEmailModule.
        Module.SendGetextraMessage(_mailData.mailID);//发送服务器
        Close();
    }
}
