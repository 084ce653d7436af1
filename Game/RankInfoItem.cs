/*
 * Arena ranking row. Widgets are bound by name as they are assembled, and SetContentImpl stores
 * the content; for an ArenaPlayerData it shows the rank, level, name and icon. Ranks 1 to 3 get
 * the top-three node with per-rank gradient colours, a coloured background and a spinning effect.
 * Every other rank uses the plain node with a formatted rank string and the colours stored under
 * key 4. The colour maps are static and built once for all rows.
 */
using UnityEngine;
using System.Collections.Generic;
public class RankInfoItem : ASUIItemBase
{
	/// <summary>
	/// The label and background maps hold keys 1 to 4, where 4 serves every rank above 3. The
	/// effect map holds only 1 to 3, because the spinning effect is hidden for other ranks.
	/// </summary>
	private static Dictionary<int,Color> rankLabelTopColorMap;
	private static Dictionary<int,Color> rankLabelBottomColorMap;
	private static Dictionary<int,Color> rankLabelOutlineColorMap;
	private static Dictionary<int,Color> rankEffectColorMap;
	private static Dictionary<int,Color> rankBgColorMap;
	/// <summary>
	/// Euler target for the spin: one full negative turn around z.
	/// </summary>
	private Vector3 rotateAngle = new Vector3(0,0,-360);
	static RankInfoItem ()
	{
		rankLabelTopColorMap = new Dictionary<int, Color>(){
			{1,ColorUtils.GetColor(255,245,240,255)},
			{2,ColorUtils.GetColor(254,255,167,255)},
			{3,ColorUtils.GetColor(237,255,167,255)},
			{4,ColorUtils.GetColor(232,188,85,255)},
		};
		rankLabelBottomColorMap = new Dictionary<int, Color>(){
			{1,ColorUtils.GetColor(255,104,41,255)},
			{2,ColorUtils.GetColor(218,136,32,255)},
			{3,ColorUtils.GetColor(57,174,49,255)},
			{4,ColorUtils.GetColor(198,140,96,255)},
		};
		rankLabelOutlineColorMap = new Dictionary<int, Color>(){
			{1,ColorUtils.GetColor(99,11,11,255)},
			{2,ColorUtils.GetColor(90,40,13,255)},
			{3,ColorUtils.GetColor(5,56,1,255)},
			{4,ColorUtils.GetColor(61,23,23,255)},
		};
		rankEffectColorMap = new Dictionary<int, Color>(){
			{1,ColorUtils.GetColor(255,255,255,255)},
			{2,ColorUtils.GetColor(255,225,97,255)},
			{3,ColorUtils.GetColor(115,255,147,255)},
		};
		rankBgColorMap = new Dictionary<int, Color>(){
			{1,ColorUtils.GetColor(255,142,0,255)},
			{2,ColorUtils.GetColor(255,238,0,255)},
			{3,ColorUtils.GetColor(166,255,193,255)},
			{4,ColorUtils.GetColor(255,255,255,255)},
		};
	}
	/** 主要组件名字 */
	public class ComponentName{
		public const string FirstThreeRank = "first_three_rank";
		public const string FirstThreeDesc = "first_three_rank_desc_label";
		public const string OtherRank = "other_player_rank_label";
		/** 玩家等级 */
		public const string PlayerLevel = "player_level_label";
		public const string PlayerName = "player_name_label";
		public const string FirstThreeNode = "first_three_node";
		public const string OtherRankNode = "other_player_node";
		public const string Icon = "player_icon";
		public const string Bg = "bg";
		public const string RotateEffect = "rotate_effect";
	}

	private UILabel _firstThreeRankLabel;
	private UILabel _firstThreeDescLabel;
	private UILabel _otherRankLabel;
	private UILabel _playerLevelLabel;
	private UILabel _playerNameLabel;
	private UIIcon _playerIcon;
	private UISprite _bg;
	private GameObject _firstThreeNode;
	private GameObject _otherRankNode;
	private UISprite _rotateEffect;
	private void ManualAssembleWidget(){
		// These two nodes are looked up by name after every assembled widget.
		this._firstThreeNode = this.GetGameObjectInChildren(ComponentName.FirstThreeNode);
		this._otherRankNode = this.GetGameObjectInChildren(ComponentName.OtherRankNode);
	}

	public override void OnAutoWidgetAssebled (DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled (widgetType, widget);
		switch(widgetType){
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget lw = (SUILableWidget)widget;
			switch(lw.lable.name){
			case ComponentName.FirstThreeDesc:
				this._firstThreeDescLabel = lw.lable;
				break;
			case ComponentName.FirstThreeRank:
				this._firstThreeRankLabel = lw.lable;
				break;
			case ComponentName.OtherRank:
				this._otherRankLabel = lw.lable;
				break;
			case ComponentName.PlayerLevel:
				this._playerLevelLabel = lw.lable;
				break;
			case ComponentName.PlayerName:
				this._playerNameLabel = lw.lable;
				break;
			}
			break;
		case DynamicUIControlData.WidgetType.Sprite:
			SUISpriteWidget sw = (SUISpriteWidget)widget;
			switch(sw.sprite.name){
			case ComponentName.Bg:
				this._bg = sw.sprite;
				break;
			case ComponentName.Icon:
				this._playerIcon = ((Component)sw.sprite).GetComponent<UIIcon>();
				break;
			case ComponentName.RotateEffect:
				this._rotateEffect = sw.sprite;
				break;
			}
			break;
		}
		this.ManualAssembleWidget ();
	}

	public override void SetContentImpl (object content)
	{
		if(content == null) {return;}
		// Content is kept even when it is not an ArenaPlayerData, and it is what ShowPlayerDetail
		// passes on.
		_content = content;
		ArenaPlayerData playerData = content as ArenaPlayerData;
		if(playerData == null) {return;}
		this.ShowPlayerData (playerData);
	}

	private void ShowPlayerData(ArenaPlayerData playerData){
		this.UpdateRank(playerData.rank);
		// Level shows as "LV." followed by the number, e.g. "LV.25".
		this._playerLevelLabel.text = "LV." + playerData.level.ToString();
		this._playerNameLabel.text = playerData.roleName;
		this._playerIcon.IconID = playerData.roleIcon;
	}

	private void UpdateRank(int rank){
		// RTL下长度固定 调整起始位置
		if(GameLangManager.GetInstance().localLang == GameLanguage.ar){
			this._firstThreeNode.transform.localPosition = new Vector3(8,0,0);
		} else {
			this._firstThreeNode.transform.localPosition = Vector3.zero;
		}
		// This branch needs a rank from 1 to 3: the maps have no key below 1, and the dictionary
		// indexer throws on a missing key.
		if(rank<=3){
			NGUITools.SetActive(this._firstThreeNode,true);
			NGUITools.SetActive(this._otherRankNode,false);
			NGUITools.SetActive(this._rotateEffect.gameObject,true);
			this._firstThreeRankLabel.text = rank.ToString();
			this._firstThreeRankLabel.gradientTop = rankLabelTopColorMap[rank];
			this._firstThreeRankLabel.gradientBottom = rankLabelBottomColorMap[rank];
			this._firstThreeRankLabel.effectColor = rankLabelOutlineColorMap[rank];
			this._firstThreeRankLabel.applyGradient = true;
			this._firstThreeDescLabel.effectColor = rankLabelOutlineColorMap[rank];
			this._firstThreeDescLabel.gradientTop = rankLabelTopColorMap[rank];
			this._firstThreeDescLabel.gradientBottom = rankLabelBottomColorMap[rank];
			this._firstThreeDescLabel.applyGradient = true;
			this._bg.color = rankBgColorMap[rank];
			this._rotateEffect.color = rankEffectColorMap[rank];

			// TweenRotation.Begin takes a quaternion, and -360 degrees as a quaternion equals 0.
			// So `to` is then set to the Euler vector to make the tween turn a full circle,
			// repeated every 2.5 seconds by the loop style.
			Quaternion quaternion = new Quaternion();
			quaternion.eulerAngles = rotateAngle;
			TweenRotation tweenRotation=TweenRotation.Begin(this._rotateEffect.gameObject,2.5f,quaternion);
			tweenRotation.to = rotateAngle;
			tweenRotation.style = UITweener.Style.Loop;
		}else{
			NGUITools.SetActive(this._firstThreeNode,false);
			NGUITools.SetActive(this._otherRankNode,true);
			NGUITools.SetActive(this._rotateEffect.gameObject,false);
			// The localized string is a format pattern filled in with the rank.
			string str = ManualLangCommon.GetString(33014);
			this._otherRankLabel.text = string.Format(str, rank);
			this._otherRankLabel.gradientTop = rankLabelTopColorMap[4];
			this._otherRankLabel.gradientBottom = rankLabelBottomColorMap[4];
			this._otherRankLabel.effectColor = rankLabelOutlineColorMap[4];
			this._otherRankLabel.applyGradient = true;
			this._bg.color = rankBgColorMap[4];
		}
		// Desc text is set only for ranks 1 to 3. For other ranks it keeps its old text, but its
		// node is hidden.
		if(rank == 1){
			this._firstThreeDescLabel.text = ManualLangCommon.GetString(33011);
		}else if(rank == 2){
			this._firstThreeDescLabel.text = ManualLangCommon.GetString(33012);
		}else if(rank == 3){
			this._firstThreeDescLabel.text = ManualLangCommon.GetString(33013);
		}
	}

	/// <summary>
	/// Opens the Arena module with argument 1 and the stored content.
	/// </summary>
	private void ShowPlayerDetail(){
		SteinModuleManager.GetInstance ().CallModule (new UIControlCommand(UIControlCommand.UICommand.Open,SteinModuleId.Arena,1,_content));
	}

}
