/*
 * Shows one skill's name and icon as a list cell, and pops up a text tip with the skill
 * description while it is pressed. SetContentImpl stores the CharacterSkill, fills the widgets
 * bound in OnAutoWidgetAssebled and registers Btn_Onpressed with TipModule. Pressing opens the tip
 * at the position from GetShowPos, and releasing closes it.
 */
using System.Text;
using UnityEngine;

public class SkillDescItem : ASUIItemBase
{
    private CharacterSkill _skillInfo;
    public UIWidget mWidget;

    private UILabel skillName;
    private UIIcon skillIcon;

    public override void SetContentImpl(object content)
    {
        // Null content leaves the cell as it was. Otherwise each call stores the skill, refreshes
        // the widgets and registers the press listener again.
        if (content != null)
        {
            CharacterSkill skillInfo = content as CharacterSkill;
            _skillInfo = skillInfo;
            UpdateSkillDes(skillInfo);
            AddTipEventListner(this.gameObject);
        }
    }

    private void UpdateSkillDes(CharacterSkill skillInfo)
    {
        skillName.text = skillInfo.name;
        skillIcon.IconID = skillInfo.SkillData.icon;
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        // Any label becomes skillName and any sprite's UIIcon becomes skillIcon, so the cell
        // expects one of each; with several, the last one assembled wins.
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget widgetLable = widget as SUILableWidget;
                    skillName = widgetLable.lable;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget widgetSprite = widget as SUISpriteWidget;
                    skillIcon = widgetSprite.sprite.GetComponent<UIIcon>();
                }
                break;
        }
    }

    #region TIP事件

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, Btn_Onpressed);
    }

    private void Btn_Onpressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            // The shared current tip data is edited in place, then sent with the open command.
            TipModel.TextTipData textTipData = TipModel.CurTextTipData;
            textTipData.Text = GetSkillDes();
            textTipData.AnchorPos = GetShowPos();
            textTipData.IsArrowBg = true;
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipModule.TipCmd.Open, textTipData));
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipModule.TipCmd.CloseCurTip, null));
        }

    }

    /// <summary>
    /// Builds a local point with x = width/2, using integer division (width 101 gives 50), and y
    /// and z at 0. The item's transform turns it into world space, and the camera rendering the
    /// item's layer turns that into screen coordinates. Without a UIWidget, the item's origin is
    /// used.
    /// </summary>
    private Vector3 GetShowPos()
    {
        Vector3 itemBackPos = Vector3.zero;
        if (mWidget == null)
        {
            mWidget = this.gameObject.GetComponent<UIWidget>();
        }
        if (mWidget != null)
        {
            itemBackPos.x = mWidget.width / 2;
        }
        Vector3 worldPos = this.transform.TransformPoint(itemBackPos);
        Camera worldToScreenCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        Vector3 screenPos = worldToScreenCamera.WorldToScreenPoint(worldPos);

        return screenPos;
    }

    private string GetSkillDes()
    {
        // Returns empty text when no skill or skill data has been set.
        if (_skillInfo == null || _skillInfo.SkillData == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(_skillInfo.SkillData.skillDes);
        return sb.ToString();

    }
    #endregion
}
