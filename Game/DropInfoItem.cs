/*
 * Drives one row of the sweep results list, which shows a battle's rewards, the sweep-complete
 * banner or the bonus rewards, chosen by the row's SweepMessageInfo.messageType. Widgets and the
 * two goods containers are bound by name in OnAutoWidgetAssebled, and each container gets its own
 * ContainerAnimHelper. SetContentImpl shows the matching root, fills labels and goods, and starts
 * a background scale tween. Each finished tween advances _scalStep through 1.2 → 1.1 → 0.99 → 1.
 * At the end it reveals the goods container and starts its helper, or, for Complete rows, raises
 * item event 0 at once. The helper's all-complete callback also raises event 0, which the owning
 * list uses to move on.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropInfoItem : ASUIItemBase
{
	public ContainerAnimHelper animHelper;
	public ContainerAnimHelper bonusAnimHelper;
	public GameObject battleRewardsRoot;

	public GameObject bonusRoot;

	public GameObject completeRoot;

	/// <summary>
	/// Set to 0.5 by startCD and lowered by the frame time in OnUpdate.
	/// </summary>
	private float CDtime;
	private UILabel battleExp;

	private UILabel battleIndex;
	private UILabel battleMoney;

	public UISprite battleRewardBg;
	private UILabel battleResult;

	private SUIFactoryContainer bounsItemInfoContainer;

	public UISprite bonusRewardBg;

	private SUIFactoryContainer itemInfoContainer;

	/// <summary>
	/// Holds the goods list built by the most recent battle-reward or bonus update.
	/// </summary>
	private List<ExtraInfo> list = new List<ExtraInfo>();

	/// <summary>
	/// Position in the background tween sequence: 0 while scaling 1.2 → 1.1, 1 while scaling to
	/// 0.99, 2 while settling at 1, and 3 once finished.
	/// </summary>
	private int _scalStep;
	private TweenScale scaleTween;

	private UISprite scalingBg;

	public UISprite sweepCompleteBg;

	public SweepMessageInfo dropInfo
	{
		get
		{
			return _content as SweepMessageInfo;
		}
	}

	public override void SetContentImpl(object content)
	{
		if (content == null)
		{
			return;
		}

		switch (dropInfo.messageType)
		{
		case SweepMessageInfo.SweepMessageType.BattleReward:
			UpdateBattleRewardsResult(dropInfo);
			return;
		case SweepMessageInfo.SweepMessageType.Complete:
			UpdateComplete(dropInfo);
			return;
		case SweepMessageInfo.SweepMessageType.Bonus:
			UpdateBonus(dropInfo);
			return;
		}
	}

	/// <summary>
	/// Turns dropList into one ExtraInfo per key, looking up item data and taking the count as num.
	/// Key -1 is the empty marker from SweepModule.GetGoodsItemInfo and gives an isEmptyReward
	/// entry. Each pass toggles the battleResult label, so the key visited last decides whether it
	/// shows.
	/// </summary>
	protected List<ExtraInfo> SetDropGoods()
	{
		List<ExtraInfo> list = new List<ExtraInfo>();
		Dictionary<int, int> dropList = dropInfo.dropList;
		foreach (int itemId in dropList.Keys)
		{
			if (itemId == -1)
			{
				ExtraInfo emptyInfo = new ExtraInfo();
				emptyInfo.isEmptyReward = true;
				battleResult.gameObject.SetActive(true);
				list.Add(emptyInfo);
			}
			else
			{
				ExtraInfo goodsInfo = new ExtraInfo();
				goodsInfo.extraInfo = ItemDataForm.GetInstance().GetData(itemId);
				goodsInfo.num = dropList[itemId];
				list.Add(goodsInfo);
				battleResult.gameObject.SetActive(false);
			}
		}
		return list;
	}

	/// <summary>
	/// Both containers need to be bound by OnAutoWidgetAssebled before this runs. They share the
	/// "goods_item" prefab with a DropGoodsItem component ensured.
	/// </summary>
	public override void OnAdd()
	{
		base.OnAdd();
		SetModule(SteinModuleId.Sweep);
		itemInfoContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<DropGoodsItem>(LoadGameObject("goods_item")));
		bounsItemInfoContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<DropGoodsItem>(LoadGameObject("goods_item")));
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
		case DynamicUIControlData.WidgetType.Lable:
		{
			SUILableWidget labelWidget = widget as SUILableWidget;
			string name = labelWidget.lable.name;
			switch (name)
			{
			case "sweep_battle_label":
				battleIndex = labelWidget.lable;
				return;
			case "sweep_exp_label":
				battleExp = labelWidget.lable;
				return;
			case "sweep_money_label":
				battleMoney = labelWidget.lable;
				return;
			case "sweep_background_null":
				this.battleResult = labelWidget.lable;
				// This label's tween reports to the same step handler as the reward backgrounds.
				_scalStep = 0;
				TweenScale tweenScale = NGUITools.AddMissingComponent<TweenScale>(this.battleResult.gameObject);
				tweenScale.ResetToBeginning();
				tweenScale.SetOnFinished(new EventDelegate.Callback(OnScaleToBigFinished_All));
				return;
			default:
				return;
			}
		}
		case DynamicUIControlData.WidgetType.Container:
		{
			SUIContainerWidget containerWidget = widget as SUIContainerWidget;
			string containerName = containerWidget.container.name;
			if (containerName != null)
			{
				if (!(containerName == "sweep_dropdown_container"))
				{
					if (containerName == "bonus_container")
					{
						bounsItemInfoContainer = containerWidget.container;
						bonusAnimHelper = new ContainerAnimHelper(this.bounsItemInfoContainer);
						// Removing before adding keeps a single subscription if this container is
						// assembled more than once.
						bonusAnimHelper.OnAllAnimComplete -= HandleOnAllAnimComplete;
						bonusAnimHelper.OnAllAnimComplete += HandleOnAllAnimComplete;
						// The bonus helper gets the same scale and timing settings as the main
						// drop helper below.
						bonusAnimHelper.smallScale = 0.9f;
						bonusAnimHelper.beginScale = 1.3f;
						bonusAnimHelper.scaleToNormalTime = 0.3f;
						bonusAnimHelper.scaleToSmallTime = 0.1f;
						return;
					}
				}
				else
				{
					itemInfoContainer = containerWidget.container;
					animHelper = new ContainerAnimHelper(this.itemInfoContainer);
					animHelper.OnAllAnimComplete -= HandleOnAllAnimComplete;
					animHelper.OnAllAnimComplete += HandleOnAllAnimComplete;
					animHelper.smallScale = 0.9f;
					animHelper.beginScale = 1.3f;
					animHelper.scaleToNormalTime = 0.3f;
					animHelper.scaleToSmallTime = 0.1f;
					return;
				}
			}
			break;
		}
		case DynamicUIControlData.WidgetType.Sprite:
		{
			SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
			string spriteName = spriteWidget.sprite.name;
			switch (spriteName)
			{
			case "battle_rewards":
				battleRewardsRoot = spriteWidget.sprite.gameObject;
				return;
			case "sweep_complete":
				completeRoot = spriteWidget.sprite.gameObject;
				return;
			case "bonus_rewards":
				bonusRoot = spriteWidget.sprite.gameObject;
				return;
			case "sweep_background_big":
				battleRewardBg = spriteWidget.sprite;
				_scalStep = 0;
				// scaleTween is overwritten by each background case, so it ends up holding
				// whichever was assembled last.
				scaleTween = NGUITools.AddMissingComponent<TweenScale>(battleRewardBg.gameObject);
				scaleTween.SetOnFinished(new EventDelegate.Callback(OnScaleToBigFinished_All));
				return;
			case "sweep_complete_text":
				sweepCompleteBg = spriteWidget.sprite;
				_scalStep = 0;
				scaleTween = NGUITools.AddMissingComponent<TweenScale>(sweepCompleteBg.gameObject);
				// The complete banner reports to the type-1 handler, whose later steps take 0.3 s
				// instead of 0.05 s.
				scaleTween.SetOnFinished(new EventDelegate.Callback(OnCompleteScaleToBigFinished_All));
				return;
			case "background_long":
				bonusRewardBg = spriteWidget.sprite;
				_scalStep = 0;
				scaleTween = NGUITools.AddMissingComponent<TweenScale>(bonusRewardBg.gameObject);
				scaleTween.SetOnFinished(new EventDelegate.Callback(OnScaleToBigFinished_All));
				return;
			default:
				return;
			}
		}
		default:
			return;
		}
	}

	private void HandleOnAllAnimComplete()
	{
		// Event 0 is what SweepUI.HandleOnItemEvent treats as this row having finished its
		// animation.
		InvokeItemEvent(0);
	}

	protected void startCD()
	{
		CDtime = 0.5f;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		CDtime -= Time.deltaTime;
	}

	public override void OnCommand(int op, object param)
	{
	}

	/// <summary>
	/// The exp label shows the plot's energyCost plus joinEnergyCost; for example, 6 and 2 show
	/// "8". The goods container is filled but hidden until OnScaleToSmallFinished reveals it.
	/// </summary>
	private void UpdateBattleRewardsResult(SweepMessageInfo dropInfo)
	{
		NGUITools.SetActive(battleRewardsRoot, true);
		NGUITools.SetActive(completeRoot, false);
		NGUITools.SetActive(bonusRoot, false);
		battleIndex.text = dropInfo._index.ToString();
		battleMoney.text = dropInfo._coins.ToString();
		LoopPlotData loopPlotData = GameChapterManager.GetInstance().GetLoopPlotData(dropInfo._plotID);
		PlotData source = loopPlotData.source;
		battleExp.text = (source.energyCost + source.joinEnergyCost).ToString();
		list = SetDropGoods();
		itemInfoContainer.SetContents(list.ToArray(), -1);
		NGUITools.SetActive(this.itemInfoContainer.gameObject, false);
		BeginBgTween(battleRewardBg);
	}

	protected void UpdateComplete(SweepMessageInfo dropInfo)
	{
		NGUITools.SetActive(battleRewardsRoot, false);
		NGUITools.SetActive(completeRoot, true);
		NGUITools.SetActive(bonusRoot, false);
		BeginBgTween(sweepCompleteBg);
	}

	protected void UpdateBonus(SweepMessageInfo dropInfo)
	{
		NGUITools.SetActive(battleRewardsRoot, false);
		NGUITools.SetActive(completeRoot, false);
		NGUITools.SetActive(bonusRoot, true);
		list = SetDropGoods();
		bounsItemInfoContainer.SetContents(list.ToArray(), -1);
		NGUITools.SetActive(this.bounsItemInfoContainer.gameObject, false);
		BeginBgTween(bonusRewardBg);
	}

	/// <summary>
	/// Resets the sequence to step 0 and snaps the sprite to 1.2 before tweening to 1.1 over 0.1 s.
	/// The finish callbacks registered at assembly then drive the remaining steps.
	/// </summary>
	public void BeginBgTween(UISprite bg)
	{
		scalingBg = bg;
		_scalStep = 0;
		bg.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		TweenScale.Begin(bg.gameObject, 0.1f, new Vector3(1.1f, 1.1f, 1.1f));
	}

	/// <summary>
	/// Step 3, or any unknown step, falls through, so extra finish callbacks after the sequence
	/// ends do nothing.
	/// </summary>
	private void OnScaleToBigFinished_All()
	{
		switch (_scalStep)
		{
		case 0:
			OnScaleToBigFinished(0);
			break;
		case 1:
			OnScaleToNormalFinished(0);
			break;
		case 2:
			OnScaleToSmallFinished();
			break;
		}
	}

	private void OnCompleteScaleToBigFinished_All()
	{
		switch (_scalStep)
		{
		case 0:
			OnScaleToBigFinished(1);
			break;
		case 1:
			OnScaleToNormalFinished(1);
			break;
		case 2:
			OnScaleToSmallFinished();
			break;
		}
	}

	/// <summary>
	/// Type 0, for the reward backgrounds, takes 0.05 s to reach 0.99; type 1, for the complete
	/// banner, takes 0.3 s.
	/// </summary>
	private void OnScaleToBigFinished(int type)
	{
		_scalStep = 1;
		switch (type)
		{
		case 0:
			TweenScale.Begin(scalingBg.gameObject, 0.05f, new Vector3(0.99f, 0.99f, 0.99f));
			return;
		case 1:
			TweenScale.Begin(scalingBg.gameObject, 0.3f, new Vector3(0.99f, 0.99f, 0.99f));
			return;
		default:
			return;
		}
	}

	private void OnScaleToNormalFinished(int type)
	{
		_scalStep = 2;
		switch (type)
		{
		case 0:
			TweenScale.Begin(scalingBg.gameObject, 0.05f, Vector3.one);
			break;
		case 1:
			TweenScale.Begin(scalingBg.gameObject, 0.3f, Vector3.one);
			break;
		}
	}

	/// <summary>
	/// Bonus rows start the bonus helper and show its container. Complete rows have no goods, so
	/// they raise event 0 directly. All other rows start the main helper.
	/// </summary>
	private void OnScaleToSmallFinished()
	{
		_scalStep = 3;
		if (dropInfo.messageType == SweepMessageInfo.SweepMessageType.Bonus)
		{
			bonusAnimHelper.Begin();
			NGUITools.SetActive(this.bounsItemInfoContainer.gameObject, true);
			return;
		}
		if (dropInfo.messageType == SweepMessageInfo.SweepMessageType.Complete)
		{
			InvokeItemEvent(0);
			return;
		}
		animHelper.Begin();
		NGUITools.SetActive(itemInfoContainer.gameObject, true);
	}

	/// <summary>
	/// SweepUI.OnOpen calls this on every row, so both helpers must already exist from widget
	/// assembly.
	/// </summary>
	public void PareForAnim()
	{
		animHelper.PrepareItem();
		bonusAnimHelper.PrepareItem();
	}
}
