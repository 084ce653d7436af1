/*
 * Shows one purchase result row inside BoughtCoinUI's result container. Labels are bound by object
 * name when widgets are assembled. SetContentImpl casts the content to RoleBuyResult and passes it
 * to SetResultData, which writes the coins gained, the purchase id, the Gold cost and, only on a
 * crit above 1, the crit multiplier.
 */
using UnityEngine;

public class BoughtResultItem : ASUIItemBase
{
	private UILabel getCoinLb;
	private UILabel itemNum;
	private UILabel getNeedGold;
	private UILabel getCritTimes;

	public override void SetContentImpl(object content)
	{
		// Null content returns early and leaves the labels showing their previous values.
		if(content == null)
		{
			return;
		}
		RoleBuyResult result = content as RoleBuyResult;
		
		SetResultData(result);
	}
	
	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType,widget);
		switch(widgetType)
		{
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget labelwidget = widget as SUILableWidget;
			switch(labelwidget.lable.name)
			{
			case "bought_get_coin":
				getCoinLb = labelwidget.lable;
				break;
			case "bought_id":
				itemNum = labelwidget.lable;
				break;
			case "bought_money":
				getNeedGold = labelwidget.lable;
				break;
			case "bought_times":
				getCritTimes = labelwidget.lable;
				break;
			}
			break;
		}
	}
	
	public void SetResultData(RoleBuyResult result)
	{
		//获得金币 = 单次购买数量 * 重击倍率
		getCoinLb.text = (result.GetCoinCount * result.GetCoinCrit).ToString();
		// Uses format text 12204 with the purchase id.
		itemNum.text = string.Format(ManualLangCommon.GetString(12204),result.id);
		// costPrice is shown as stored, without any formatting.
		getNeedGold.text = result.costPrice.ToString();
		//重击则显示 为1则隐藏数据
		if(result.GetCoinCrit > 1)
		{
			getCritTimes.gameObject.SetActive(true);
			getCritTimes.text = string.Format(ManualLangCommon.GetString(12205), result.GetCoinCrit);
		}else
		{
			getCritTimes.gameObject.SetActive(false);
		}
	}
}
