/*
 * Runs the equipment reinforce panel: the player picks an equipped item from a grid, sees its star
 * tier, reinforce level, up to three stat rows and the stone and money cost, then asks to
 * reinforce it. OnInit binds the grids to their cell callbacks; a cell click stores
 * _curSelectIndex and calls UpdateDetailInfo, which sets _curEquipItem and fills stars, stats and
 * cost through UpDateStar and UpdateNeed. ReinforceBtnClick checks the level cap and stone count
 * before calling UEC2SCmd.UEGSC2SReinforce, and the public ReinforceSucess and ReinforceFail
 * handlers refresh the cost and, for the selected slot, play tweens whose finish callbacks drive
 * the stat rows. Tick advances those row animations and refreshes red dots every 500 ms.
 * UpdateNeed, RefreshCostNum and BuyBtnClick read _curEquipItem, so they rely on a slot having
 * been selected first.
 */
using System;

public class DlgEquipReinforce : DlgPanel
{	
	public DlgGridView _starView;	// 星星显示
	public UnityEngine.GameObject _centerInfo;	// 升级面板的中间
	public UILabel _nameLabel;						// 名字
	public UILabel _currentReinforceLv;		// 当前强化等级
	public UILabel _nextReinforceLv;			// 强化后的强化等级
	public DlgGridView _attributeGrid;		// 当前属性和下一等级属性
	public UILabel _haveNumLabel;					// 拥有强化石数量
	public UILabel _needNumLabel;						// 强化所需强化石数量
	public DlgButton _buyBtn;							// 购买路径
	public UILabel _needMoneyLabel;				// 需要银两
	public DlgButton _reinforceBtn;				// 强化按钮
	public UILabel _probability;						// 概率
	public string _starSucessEffect;				// 星星强化成功表现
	public string _nameSucessEffect;				// 名字强化成功表现
	public UnityEngine.Transform _nameEffectNode;		// 名字表现特效节点
	public DlgButton _itemBtn;						// 强化石路径按钮
	public UIPlayTween _playTween1;					// 显示中间信息
	public UIPlayTween _playTween2;					// 升级成功
	public UIPlayTween _playTween3;					// 升级失败
	public UIPlayTween _playTween4;					// 概率变化
	/// <summary>
	/// Number of stat rows; UpdateDetailInfo counts every positive stat but fills only the first
	/// three.
	/// </summary>
	private const int MAX_ATTRI_NUM = 3;
	/// <summary>
	/// Stars per tier: ten reinforce levels fill one tier. CheckRedPoint also uses it as its cap on
	/// equipment slots.
	/// </summary>
	public const int MAX_STAR_NUM = 10;					// 星星总数
	public DlgSimpleGridView _equipGridView;		// 装备
	public DlgInventoryItem _dlgIvtrItem;				// 显示装备的DlgInventoryItem	
	public UnityEngine.GameObject _noEquipTip;					// 选择一个装备提示
	public UnityEngine.GameObject NormalCon;						// 正常情况下显示的 NGUI
	public UnityEngine.GameObject UpperlimitCon;				// 强化到最大值后显示的 NGUI

	/// <summary>
	/// -1 means no selection; UpdateDetailInfo treats any index outside the grid as "hide the
	/// detail area".
	/// </summary>
	private int _curSelectIndex = -1;		    // 当前选择index
	private DlgEquipReinforceAttribute[] ReinforceAttris = new DlgEquipReinforceAttribute[MAX_ATTRI_NUM];	// 强化属性
	private UISprite[] StarArray = new UISprite[MAX_STAR_NUM];					// 星星列表
	private UnityEngine.Transform[] StarEffectNode = new UnityEngine.Transform[MAX_STAR_NUM];				// 星星的特效节点
	/// <summary>
	/// One sprite name per star tier; UpDateStar picks the entry at level / MAX_STAR_NUM, so eight
	/// tiers cover levels 0 to 79.
	/// </summary>
	private string[] StarSp = new string[8];
	private UEIvtrEquip _curEquipItem;												// 当前选择的装备
	private bool centerInfoVisible = false;
	private UEInventory bagPack;

    private const float detailTime = 0;					// 切换详细信息需要的时间
    /// <summary>
    /// Set to a 500 ms period in OnInit; Tick feeds it elapsed milliseconds.
    /// </summary>
    private UECounter mCounter;						    //刷新红点计时器
	/// <summary>
	/// Set by SucessTween and kept true by Tick while any stat row still has _needTick.
	/// </summary>
	private bool needTcik;
	/// <summary>
	/// Reset to zero in SucessTween and grown by deltaTime in Tick.
	/// </summary>
	private float timeCount;

	public override void OnInit()
	{
		base.OnInit();
		mCounter = new UECounter();
		mCounter.period = 500;
		mCounter.pause = false;
		StarSp[0] = "Common_Star_Green";
		StarSp[1] = "Common_Star_Blue";
		StarSp[2] = "Common_Star_Purple";
		StarSp[3] = "Common_Star_Gold";
		StarSp[4] = "Common_Star_Green1";
		StarSp[5] = "Common_Star_Blue1";
		StarSp[6] = "Common_Star_Purple1";
		StarSp[7] = "Common_Star_Gold1";
		// Must be fetched before CheckRedPoint at the end of OnInit, which returns early while
		// bagPack is null, and before any UpdateNeed.
		bagPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
		// Success and fail tweens restart from their first frame on each result instead of
		// continuing from where they stopped.
		_playTween2.resetOnPlay = true;
		_playTween3.resetOnPlay = true;

		// 初始化属性栏
		_attributeGrid.Init(MAX_ATTRI_NUM, CreateAttribute);
		_attributeGrid.UpdateView();

		_starView.Init(MAX_STAR_NUM, CreateStar);
		_starView.UpdateView();
		// OnCreateItemCell fills each cell from an equipment slot and OnClickItemCell handles
		// selection; the view is then shown with type 0.
		_equipGridView.Init(OnCreateItemCell, OnClickItemCell);
		_reinforceBtn.SetOnClickCallback(ReinforceBtnClick);
		_itemBtn.SetOnClickCallback(ItemBtnClick);
		_buyBtn.SetOnClickCallback(BuyBtnClick);
		_equipGridView.UpdateView(0);
		// First red-dot pass; Tick repeats it on the counter.
		CheckRedPoint();
	}

	public override void OperateCall( string str )
	{
		base.OperateCall(str);

		// A non-numeric str makes int.Parse throw a FormatException before the grid is updated.
		int type = int.Parse(str);
		ShowEquipByType(type);
	}

	public void ShowEquipByType(int type)
	{
		_equipGridView.UpdateView(type);
	}

	// 创建属性
	private void CreateAttribute(DlgGridCell cell, int index)
	{
		// An existing entry is reused when a cell is created again; only its widget references are
		// rebound.
		if (ReinforceAttris[index] == null)
			ReinforceAttris[index] = new DlgEquipReinforceAttribute();
		ReinforceAttris[index]._attributeCon = cell.gameObject;
		ReinforceAttris[index]._attriBaseLabel = cell.GetCellComponent<UILabel>(0);
		ReinforceAttris[index]._attriAddCurrLabel = cell.GetCellComponent<UILabel>(1);
		ReinforceAttris[index]._attriNextLabel = cell.GetCellComponent<UILabel>(2);
		// Stores the next-value label's starting local position on the row object.
		ReinforceAttris[index].nextLabelPos = ReinforceAttris[index]._attriNextLabel.transform.localPosition;
	}

	// 创建星星
	private void CreateStar(DlgGridCell cell, int index)
	{
		// The star sprite sits on the cell itself and child component 0 is the node where
		// ReinforceSucess attaches the star effect.
		StarArray[index] = cell.GetComponent<UISprite>();
		StarEffectNode[index] = cell.GetCellComponent<UnityEngine.Transform>(0);
	}

    // 初始化装备
    private void OnCreateItemCell(DlgGridCell cell, int index)
    {
        UEIvtrItem equipItem = null;
        DlgInventoryItem ivtrItem = null;

        // The cell index is used directly as the equipment slot index; empty slots get
        // State.Empty, which OnClickItemCell reads to show _noEquipTip.
        UEInventory hostIvtr = UEGlobal.GetHostEquipment();
		if(hostIvtr != null)
		{
        	equipItem = hostIvtr.GetItem(index);

        	ivtrItem = cell.GetComponent<DlgInventoryItem>();
		
        	if (ivtrItem != null)
        	{
            	if (equipItem == null)
            	{
	                ivtrItem.SetItem(index, DlgInventoryItem.State.Empty);
            	}
            	else
            	{
                	ivtrItem.SetItem(index, DlgInventoryItem.State.Occupied,equipItem);
            	}
        	}
		}
    }

    // 点击装备
    private void OnClickItemCell(DlgGridCell item, int index)
    {
        // Clicking the cell that is already selected does nothing, so the detail tween is not
        // replayed.
        if (_curSelectIndex == index)
        {
            return;
        }

        DlgInventoryItem ivtrItem = item.GetComponent<DlgInventoryItem>();
        if (ivtrItem != null)
        {
            if (ivtrItem.IvtrSlotState == DlgInventoryItem.State.Empty)
            {
                _noEquipTip.SetActive(true);
            }
            else
            {
                _noEquipTip.SetActive(false);
            }
        }

		_curSelectIndex = index;		// 防止已选择中间信息时点击无效
		UpdateDetailInfo();

    }

	// 详细信息区域更新
	public void UpdateDetailInfo()
	{
		// With no valid selection, a visible detail area is animated out: the tween is reset and
		// played in reverse, and HideCenterInfo deactivates it when the tween finishes.
		if (_curSelectIndex < 0 || _curSelectIndex >= _equipGridView.GetCellCount())
		{
			if (_centerInfo.activeSelf)
			{
				SetPlayTweenFinish(_playTween1, HideCenterInfo);
				_playTween1.StopAll();
				_playTween1.ResetTween(false, false);
				_playTween1.Play(false, false);
			}
			return;
		}

		DlgGridCell curEquipCell = _equipGridView.GetCell(_curSelectIndex);
		DlgInventoryItem curDlgItem = curEquipCell.GetComponent<DlgInventoryItem>();
		// The same hide path is used when the selected cell holds no item.
		if (curDlgItem == null || curDlgItem.IvtrItem == null)
		{
			if (_centerInfo.activeSelf)
			{
				SetPlayTweenFinish(_playTween1, HideCenterInfo);
				_playTween1.StopAll();
				_playTween1.ResetTween(false, false);
				_playTween1.Play(false, false);
			}
			return;
		}

		// 当前装备
		_curEquipItem = curDlgItem.IvtrItem as UEIvtrEquip; 

		// 刷新界面
		_starView.UpdateView();

		// 设置名字颜色
		_nameLabel.color = UEUtility.GetQualityColor32(_curEquipItem.Quality);

		_nameLabel.text = _curEquipItem.Name;
		// The returned star index is not needed here; the call only redraws the stars.
		UpDateStar(_curEquipItem.EquipProp.reinforceLv);
		_currentReinforceLv.text = String.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), _curEquipItem.EquipProp.reinforceLv,_curEquipItem.EquipProp.reinforceMaxLv);
		// The next level is clamped to the cap: level 5 of 10 shows 6, while level 10 of 10 shows
		// 10 in both labels.
		int nextLevel = _curEquipItem.EquipProp.reinforceLv+1<_curEquipItem.EquipProp.reinforceMaxLv?_curEquipItem.EquipProp.reinforceLv+1:_curEquipItem.EquipProp.reinforceMaxLv;
		_nextReinforceLv.text = String.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), nextLevel,_curEquipItem.EquipProp.reinforceMaxLv);
		// All rows are hidden first; only rows passed to SetInfo below are touched again.
		for (int i = 0; i < MAX_ATTRI_NUM; i++)
		{
			ReinforceAttris[i]._attributeCon.SetActive(false);
		}

		// Stats are tested in a fixed order (damage, defence, HP, hit, dodge), and each positive
		// one takes the next free row. For example, with only defence and HP positive they fill
		// rows 0 and 1; a fourth or fifth positive stat only advances attriIndex.
		int attriIndex = 0;							// 属性索引
		float reinforInitRatio = _curEquipItem.EquipProp.reinforceRatio;				// 当前装备强化比例
		float nextReinforceInitRatio = _curEquipItem.EquipProp.nextReinforceRatio;		// 下一级装备强化比例

		UEIvtrEquip.ENHANCE_PROPERTY attri = _curEquipItem.EquipProp;
		if (attri.damageMax > 0)
		{
			if (attriIndex < MAX_ATTRI_NUM)
				ReinforceAttris[attriIndex].SetInfo(_curEquipItem,IVTR_BASE_PROP.DMAGE,reinforInitRatio,nextReinforceInitRatio);
			attriIndex += 1;
		}
		if (attri.defence > 0)	// 有防御力才填入
		{
			if (attriIndex < MAX_ATTRI_NUM)
				ReinforceAttris[attriIndex].SetInfo(_curEquipItem,IVTR_BASE_PROP.DEFENCE,reinforInitRatio,nextReinforceInitRatio);
			attriIndex += 1;
		}
		if (attri.hpAdded > 0)	// 有生命才填入
		{
			if (attriIndex < MAX_ATTRI_NUM)
				ReinforceAttris[attriIndex].SetInfo(_curEquipItem,IVTR_BASE_PROP.HP,reinforInitRatio,nextReinforceInitRatio);
			attriIndex += 1;
		}
		if (attri.hit > 0)	// 有命中才填入
		{
			if (attriIndex < MAX_ATTRI_NUM)
				ReinforceAttris[attriIndex].SetInfo(_curEquipItem,IVTR_BASE_PROP.HIT,reinforInitRatio,nextReinforceInitRatio);
			attriIndex += 1;
		}
		if (attri.dodge > 0)
		{
			if (attriIndex < MAX_ATTRI_NUM)	// 有闪避才填入
				ReinforceAttris[attriIndex].SetInfo(_curEquipItem,IVTR_BASE_PROP.DODGE,reinforInitRatio,nextReinforceInitRatio);
			attriIndex += 1;
		}

		// 刷新强化所需
		UpdateNeed();

		// 显示中间信息
		if (!_centerInfo.activeSelf)
		{
			_centerInfo.SetActive(true);
		}
		// onFinished is cleared so a HideCenterInfo left over from an earlier reverse play cannot
		// fire after this forward play.
		_playTween1.StopAll();
		_playTween1.onFinished.Clear();
		_playTween1.Play(true, false);
	}
	
	// 刷新星星显示	
	int UpDateStar(int level)
	{
		int index = 0;
		int starLevel = level/MAX_STAR_NUM;
		int starNum = level%MAX_STAR_NUM;
        index = starNum == 0 ? (MAX_STAR_NUM-1) : (starNum - 1);
		TweenAlpha talpha;
		// At tier 8 or above there is no sprite left, so all ten stars show the last sprite
		// without blinking and 0 is returned.
		if (starLevel >= StarSp.Length)
		{
			for (int i = 0; i < MAX_STAR_NUM; i++)
			{
				StarArray[i].gameObject.SetActive(true);
				UEUITools.SetSpriteName(StarArray[i], StarSp[StarSp.Length-1]);
				talpha = StarArray[i].gameObject.GetComponent<TweenAlpha>();
				if (talpha != null)
				{
					talpha.enabled = false;
					StarArray[i].alpha = 1;
				}
			}
			return 0;
		}
		for (int i = 0; i < MAX_STAR_NUM; i++)
		{
			// Each star's alpha tween is switched off and its alpha set back to 1, so only the
			// star chosen below blinks.
			talpha = StarArray[i].gameObject.GetComponent<TweenAlpha>();
			if (talpha != null)
			{
				talpha.enabled = false;
				StarArray[i].alpha = 1;
			}

			if (i > starNum)		// 超过的星星判断需要根据等级情况而定
			{
				if (starLevel == 0)		// 第一颗星默认隐藏
				{
					StarArray[i].gameObject.SetActive(false);
				}
				else
				{
					StarArray[i].gameObject.SetActive(true);
					UEUITools.SetSpriteName(StarArray[i], StarSp[starLevel-1]);
				}
			}
			else
			{
				StarArray[i].gameObject.SetActive(true);
				// Only the star at the position index gets its alpha tween enabled. At level 0
				// that is star 0, and the other nine are hidden.
				if (talpha != null && i == starNum)
				{
					talpha.enabled = true;
				}
				UEUITools.SetSpriteName(StarArray[i], StarSp[starLevel]);
			}
		}
		return index;
	}

	// 刷新强化所需信息
	void UpdateNeed()
	{
		// A next ratio of exactly zero is treated as the cap: the capped layout replaces the
		// normal one and the cost is not shown.
		if (_curEquipItem.EquipProp.nextReinforceRatio == 0.0f)
		{
			// 隐藏
            if (NormalCon != null)
            {
                NormalCon.SetActive(false);
            }

            if (UpperlimitCon != null)
            {
                UpperlimitCon.SetActive(true);
            }
			return;
		}
        else
        {
            if (NormalCon != null)
            {
                NormalCon.SetActive(true);
            }

            if (UpperlimitCon != null)
            {
                UpperlimitCon.SetActive(false);
            }
        }

        if (_dlgIvtrItem != null)
        {
            _dlgIvtrItem.SetItem(_curEquipItem.EquipProp.reinforceNeedTid);
        }

		// Stones are counted in the equipment pack by reinforceNeedTid. If there are enough, the
		// count turns green and the buy button is hidden; otherwise it turns red and the buy
		// button is shown.
		int haveNum = bagPack.GetItemTotalNum(_curEquipItem.EquipProp.reinforceNeedTid);
		int needNum = (int)_curEquipItem.EquipProp.reinforceNeedCount;
		int needMoney = (int)_curEquipItem.EquipProp.reinforceNeedMoney;

		if (haveNum >= needNum)
		{
			_buyBtn.gameObject.SetActive(false);
			_needNumLabel.color = UnityEngine.Color.green;
		}
		else
		{
			_buyBtn.gameObject.SetActive(true);
			_needNumLabel.color = UnityEngine.Color.red;
		}

		_needNumLabel.text = needNum.ToString();
		_needMoneyLabel.text = needMoney.ToString();
		_haveNumLabel.text = haveNum.ToString();

		// The old text is kept so tween4 plays only when the displayed rate changes, e.g. a rate
		// of 0.5 shows "50%".
		string currentPro = _probability.text;
		_probability.text = _curEquipItem.EquipProp.reinforceSucRatio*100+"%";
		if(currentPro != _probability.text)
		{
			_playTween4.resetOnPlay = true;
			_playTween4.Play(true,true);
		}
	}

	// 强化按钮点击
	void ReinforceBtnClick()
	{
		// The panel does nothing until a valid slot has been selected.
		if (_curSelectIndex < 0 || _curSelectIndex >= _equipGridView.GetCellCount())
		{
			return;
		}
		// 强化石不足不发
		int haveNum = bagPack.GetItemTotalNum(_curEquipItem.EquipProp.reinforceNeedTid);
        int needNum = (int)_curEquipItem.EquipProp.reinforceNeedCount;

        string needName = UEGlobal.GetDataMan().GetNameByID(ID_SPACE.ID_SPACE_ESSENCE, _curEquipItem.EquipProp.reinforceNeedTid);

		// 已达到强化最大值不能强化
		if (_curEquipItem.EquipProp.reinforceLv >= _curEquipItem.EquipProp.reinforceMaxLv)
		{
            ENHANCE_LEVEL_LIMIT_CONFIG levelConfig = UEDataUtil.GetEnhanceLevelConfig();
            if(levelConfig != null)
            {
                int level = UEGlobal.GetHostPlayerLevel();
                int tempPlayerLv = 0;
                for(int i = 0; i < levelConfig.level_limit.Length; i++)
                {
                    if(levelConfig.level_limit[i] > _curEquipItem.EquipProp.reinforceMaxLv)
                    {
                        tempPlayerLv = i;
                        break;
                    }
                }
                int maxPlayerLevel = UEGlobal.GetPlayerMaxLevelLimit();
                if(tempPlayerLv > 0 && tempPlayerLv <= maxPlayerLevel)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("EQUIP_PLAYER_MAXLEVEL"), tempPlayerLv), DlgTipMan.MessageType.ERROR, false);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_MAXLEVEL"), DlgTipMan.MessageType.ERROR, false);
                }
            }
            return;
		}
		// If stones are short, the notice names the stone type, taken from the data manager.
		if (needNum > haveNum)
		{			
			UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("EQUIP_NOENOUGH_ITEM"), needName), DlgTipMan.MessageType.ERROR, false);
			return;
		}

		DlgGridCell equipGridCell = _equipGridView.GetCell(_curSelectIndex);
		DlgInventoryItem curDlgItem = equipGridCell.GetComponent<DlgInventoryItem>();
		if (curDlgItem != null && curDlgItem.IvtrItem != null)
		{
			// Sends the slot index as ushort together with the item's Tid.
			UEC2SCmd.UEGSC2SReinforce((ushort)_curSelectIndex, (int)curDlgItem.IvtrItem.Tid);
		}

	}

	// 强化成功
	public void ReinforceSucess(ushort itemIndex)
	{
		UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_REINFORCE_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);

		// Runs before the slot check so the cost area refreshes even when the result is for
		// another slot.
		UpdateNeed();
		if (itemIndex != _curSelectIndex || _curEquipItem == null)
			return;

		// 刷新强化等级
		_currentReinforceLv.text = String.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), _curEquipItem.EquipProp.reinforceLv,_curEquipItem.EquipProp.reinforceMaxLv);
		int nextLevel = _curEquipItem.EquipProp.reinforceLv+1<_curEquipItem.EquipProp.reinforceMaxLv?_curEquipItem.EquipProp.reinforceLv+1:_curEquipItem.EquipProp.reinforceMaxLv;
		_nextReinforceLv.text = String.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), nextLevel,_curEquipItem.EquipProp.reinforceMaxLv);
		// Every row adds the new ratio and is flagged for ticking. Tick only starts driving the
		// rows after tween2 finishes and SucessTween sets needTcik.
		for (int i = 0; i < MAX_ATTRI_NUM; i++)
		{
			ReinforceAttris[i].AddReinforceNum(_curEquipItem,_curEquipItem.EquipProp.reinforceRatio);
			ReinforceAttris[i]._needTick = true;
		}
		SetPlayTweenFinish(_playTween2, SucessTween);
		_playTween2.Play(true);

		// The star effect goes on the last lit star, e.g. level 20 returns index 9.
		int index = UpDateStar(_curEquipItem.EquipProp.reinforceLv);
		UEGlobal.AddUIEffect(_starSucessEffect, StarEffectNode[index]);

		DlgGridCell equipGridCell = _equipGridView.GetCell(_curSelectIndex);
		if (equipGridCell != null)
		{
			// Child component 0 of the equipment cell is the node for the name effect. SetItem
			// then redraws the cell with the upgraded item.
			UnityEngine.Transform nameEffectNode = equipGridCell.GetCellComponent<UnityEngine.Transform>(0);
			if (nameEffectNode != null)
			{
				UEGlobal.AddUIEffect(_nameSucessEffect,nameEffectNode);
			}
			DlgInventoryItem ivtrItem = equipGridCell.GetComponent<DlgInventoryItem>();
			ivtrItem.SetItem(_curEquipItem);
		}
	}

	// 强化失败
	public void ReinforceFail(ushort itemIndex)
	{
		UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_REINFORCE_FAIL"), DlgTipMan.MessageType.ERROR, false);

		UpdateNeed();
		// A failure on a slot other than the selected one only refreshes the cost.
		if (itemIndex != _curSelectIndex)
			return;
		// When tween3 finishes, FailTween resets every row's next-value label.
		SetPlayTweenFinish(_playTween3, FailTween);
		_playTween3.Play(true);

		int index = UpDateStar(_curEquipItem.EquipProp.reinforceLv);
	}

    protected override void Tick()
    {
        base.Tick();

        // 红点
        if (mCounter != null && mCounter.IncCounter((uint)(UnityEngine.Time.deltaTime * 1000)))
        {
            CheckRedPoint();
            mCounter.Reset(false);
        }

		// needTcik is cleared and then set again by any row still reporting _needTick, so ticking
		// stops on the first frame when no row needs it.
		if (needTcik)
		{
			timeCount += UnityEngine.Time.deltaTime;
			if (timeCount < 0)
				return;
			needTcik = false;
			for (int i = 0; i < MAX_ATTRI_NUM; i++)
			{
				if (ReinforceAttris[i]._needTick)
				{
					needTcik = true;
					ReinforceAttris[i].Tick();
				}
			}
		}
    }
	/// <summary>
	/// The finish list is cleared first so each tween fires only the most recently set callback.
	/// </summary>
	void SetPlayTweenFinish(UIPlayTween pt, EventDelegate.Callback callBack)
	{
		pt.onFinished.Clear();
		EventDelegate evt = new EventDelegate(callBack);
		pt.onFinished.Add(evt);
	}
	void ShowCenterInfo()
	{
		_centerInfo.SetActive(true);
	}
	void HideCenterInfo()
	{
		_centerInfo.SetActive(false);
	}
	/// <summary>
	/// Runs when the success tween ends. It starts the row ticks from zero elapsed time and loads
	/// the next-level values using nextReinforceRatio.
	/// </summary>
	void SucessTween()
	{
		needTcik = true;
		timeCount = 0;
		for (int i = 0; i < MAX_ATTRI_NUM; i++)
		{
			ReinforceAttris[i].SetNextAttribute(_curEquipItem, _curEquipItem.EquipProp.nextReinforceRatio);
			ReinforceAttris[i].ResetAttriNextLabel();
		}
	}
	void FailTween()
	{
		for (int i = 0; i < MAX_ATTRI_NUM; i++)
		{
			ReinforceAttris[i].ResetAttriNextLabel();
		}
	}
	void ProChangeTween()
	{

	}

	// 点击物品路径
	public void ItemBtnClick()
	{
		// The hover appears only when an item is selected and the stone id is positive.
		if (_curEquipItem != null && _curEquipItem.EquipProp.reinforceNeedTid > 0)
		{
            UIUtility.ShowIvtrItemHover(_curEquipItem.EquipProp.reinforceNeedTid , DlgEquipHover.From.Other);
		}
	}

	// 点击购买路径
	public void BuyBtnClick()
	{
		// Opens the generic buy dialog for the stone type; it uses _curEquipItem, so a slot must
		// already be selected.
		DlgGeneralItemBuy buyItemPanel = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
		if (buyItemPanel != null && _curEquipItem.EquipProp.reinforceNeedTid > 0)
		{
			buyItemPanel.InitData(_curEquipItem.EquipProp.reinforceNeedTid, -1);
		}
	}

    /// <summary>
    /// Repeats UpdateNeed's cost labels without the cap layout switch or the rate display; it needs
    /// _curEquipItem to be set.
    /// </summary>
    public void RefreshCostNum()
    {
		int haveNum = bagPack.GetItemTotalNum(_curEquipItem.EquipProp.reinforceNeedTid);
		int needNum = (int)_curEquipItem.EquipProp.reinforceNeedCount;
		int needMoney = (int)_curEquipItem.EquipProp.reinforceNeedMoney;

		// 强化石不足
		if (haveNum >= needNum)
		{
			_buyBtn.gameObject.SetActive(false);
			_needNumLabel.color = UnityEngine.Color.green;
		}
		else
		{
			_buyBtn.gameObject.SetActive(true);
			_needNumLabel.color = UnityEngine.Color.red;
		}

		_needNumLabel.text = needNum.ToString();
		_needMoneyLabel.text = needMoney.ToString();
		_haveNumLabel.text = haveNum.ToString();
    }

     // 刷新红点
    void CheckRedPoint()
    {
        // Checks the slots up to the smaller of the equipment size and 10. A cell gets a red dot
        // when its item is below its cap and has enough stones, and CheckMoney reports enough
        // money for reinforceNeedMoney.
        if (_equipGridView == null || bagPack == null)
            return;
        UEInventory ivtr = UEGlobal.GetHostEquipment();
        int num = ivtr != null ? ivtr.GetSize() : 0;
        for (int i = 0; i < num && i < DlgEquipReinforce.MAX_STAR_NUM; i++)
        {
            UEIvtrEquip equipItem = ivtr.GetItem(i) as UEIvtrEquip;
            DlgGridCell equipGridCell = _equipGridView.GetCell(i);
            if (equipGridCell != null && equipItem != null)
            {
                int haveNum = bagPack.GetItemTotalNum(equipItem.EquipProp.reinforceNeedTid);
                int needNum = (int)equipItem.EquipProp.reinforceNeedCount;
                bool isEnough = false;
                if(UEGlobal.GetHostTreasure() != null)
                {
                    isEnough = UEGlobal.GetHostTreasure().CheckMoney(equipItem.EquipProp.reinforceNeedMoney, false);//是否有足够的银两
                }
                if (equipItem.EquipProp.reinforceLv < equipItem.EquipProp.reinforceMaxLv &&needNum <= haveNum && isEnough)
                {
                    equipGridCell.ShowRedPoint(true, DlgButton.RedPointType.Red);
                }
                else
                {
                    equipGridCell.ShowRedPoint(false, DlgButton.RedPointType.Red);
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the arrays so the panel's row, star and sprite references are released with it.
        ReinforceAttris = null;
        StarArray = null;
        StarEffectNode = null;
        StarSp = null;
    }
}
