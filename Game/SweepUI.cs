/*
 * Popup that plays the sweep results one row at a time. OnOpen fills the drop container with one
 * DropInfoItem per SweepMessageInfo and prepares each row's helpers. It then starts the
 * container's helper and pauses it at once. Each row raises event 0 when its own animation ends,
 * and HandleOnItemEvent lets the helper move on and scrolls the view. When the helper finishes,
 * the level-up UI gets a chance to show and _sweeping clears. Only then does a mask tap close the
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class SweepUI : AStein2DUIBase
{
	public const int ITEM_OP_SHOW_ANIM_COMPLETE = 0;

	public const int ITEM_OP_START_ANIM = 1;

	public List<SweepMessageInfo> _messageInfo;

	public List<ExtraInfo> list_extra = new List<ExtraInfo>();

	private SUIFactoryContainer _dropContainer;

	private SUIFactoryContainer _bonusContainer;

	private ContainerAnimHelper animHelper;

	/// <summary>
	/// Lowered by the frame time in OnUpdate.
	/// </summary>
	private float CDtime;

	/// <summary>
	/// Counts row events since the last open or close.
	/// </summary>
	protected int itemCount;

	private bool isAnimaPlay;

	private UIScrollView scrollView;

	protected bool _sweeping;

	protected override void InitUI()
	{
	}

	private SweepModule Module
	{
		get
		{
			return _module as SweepModule;
		}
	}

	public override SteinUILayer ownerLayer
	{
		get
		{
			return SteinUILayer.ThirdPopup;
		}
	}

	public override float Thickness
	{
		get
		{
			return 10f;
		}
	}

	protected override void ManualAssembleUI()
	{
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		if (widgetType == DynamicUIControlData.WidgetType.Container)
		{
			SUIContainerWidget containerWidget = widget as SUIContainerWidget;
			string name = containerWidget.container.name;
			if (name != null)
			{
				if (name == "sweep_item_container")
				{
					_dropContainer = containerWidget.container;
					_dropContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<DropInfoItem>(LoadGameObject("sweep_drop_item")));
					_dropContainer.OnItemEvent -= HandleOnItemEvent;
					_dropContainer.OnItemEvent += HandleOnItemEvent;
					animHelper = new ContainerAnimHelper(this._dropContainer);
					animHelper.beginScale = 1f;
					animHelper.smallScale = 1f;
					animHelper.scaleToNormalTime = 0.4f;
					animHelper.scaleToSmallTime = 0.3f;
					animHelper.OnAllAnimComplete += HandleOnAllAnimComplete;
				}
			}
			if (scrollView == null)
			{
				// Expects _dropContainer to be bound already when a container widget arrives,
				// since the scroll view is found among its parents.
				scrollView = NGUITools.FindInParents<UIScrollView>(_dropContainer.gameObject);
			}
		}
	}

	private void HandleOnAllAnimComplete()
	{
		// The level-up UI is allowed just long enough for one attempt, then blocked again.
		GameRolePlayer.GetInstance().CanShowLevelUpUI = true;
		GameRolePlayer.GetInstance().TryShowLevelUpUI();
		GameRolePlayer.GetInstance().CanShowLevelUpUI = false;
		_sweeping = false;
	}

	private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
	{
		// Every event increments the count, whatever its op.
		itemCount++;
		if (eventOp == 0)
		{
			// Continue then Pause lets the paused helper move on and holds it again, so progress
			// follows row events rather than its own timing.
			animHelper.Continue();
			animHelper.Pause();
			scrollView.InvalidateBounds();
			scrollView.RestrictWithinBounds(true);
			// With sweepCount at 1, from the second event on the view jumps to vertical drag
			// amount 1, the end of the list.
			if (itemCount > Module.sweepCount)
			{
				scrollView.SetDragAmount(0f, 1f, false);
			}
		}
	}

	public override void OnOpen(object param)
	{
		// Set before anything else so OnMaskQuit ignores taps while the rows animate.
		_sweeping = true;
		base.OnOpen(param);
		itemCount = 0;
		scrollView.ResetPosition();
		List<SweepMessageInfo> list = param as List<SweepMessageInfo>;
		_messageInfo = list;
		_dropContainer.SetContents(_messageInfo.ToArray(), -1);
		animHelper.OnAllAnimComplete += HandleOnAllAnimComplete;
		for (int i = 0; i < _dropContainer.Count; i++)
		{
			DropInfoItem dropInfoItem = _dropContainer.GetItem(i) as DropInfoItem;
			dropInfoItem.PareForAnim();
		}
		animHelper.PrepareItem();
		animHelper.Begin();
		// Paused straight after Begin; rows release it through event 0.
		animHelper.Pause();
	}

	public override void OnClose(object param)
	{
		base.OnClose(param);
		// Closing restores the level-up UI that HandleOnAllAnimComplete left blocked.
		GameRolePlayer.GetInstance().CanShowLevelUpUI = true;
		animHelper.OnAllAnimComplete -= HandleOnAllAnimComplete;
		itemCount = 0;
		_dropContainer.ClearContents();
	}

	protected List<ExtraInfo> GetExtraInfo()
	{
		List<ExtraInfo> list = new List<ExtraInfo>();
		Dictionary<int, int> extraData = Module.extraData;
		foreach (int itemId in extraData.Keys)
		{
			ExtraInfo extraInfo = new ExtraInfo();
			extraInfo.extraInfo = ItemDataForm.GetInstance().GetData(itemId);
			extraInfo.num = extraData[itemId];
			list.Add(extraInfo);
		}
		return list;
	}

	/// <summary>
	/// Returns the first num entries; num above the list's count throws.
	/// </summary>
	public List<SweepMessageInfo> CreateBattelList(int num)
	{
		List<SweepMessageInfo> list = new List<SweepMessageInfo>();
		for (int i = 0; i < num; i++)
		{
			list.Add(_messageInfo[i]);
		}
		return list;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		CDtime -= Time.deltaTime;
	}

	/// <summary>
	/// Closing is refused while _sweeping is true.
	/// </summary>
	private void OnMaskQuit()
	{
		if (!_sweeping)
		{
			Module.CloseUI(0, null);
		}
	}
}
