/*
 * Shows and drives the upgrade panel for one horcrux, chosen through ResetHorcruxInfo. That call
 * caches the config, the unlock info, the attribute list for the current stage and the list of
 * when each attribute opens. It then builds the attribute grid and runs the four refresh methods
 * for stage tips, item counts, stars and power, and the activate buttons. The button handlers send
 * upgrade and activate requests through UEC2SCmd, and HorcruxUpgradeRe refreshes the panel and
 * plays a cell effect after an upgrade. When the auto box is checked, Tick retries the upgrade on
 * a timer until CheckUpgrade fails. OnHide also stops auto-upgrade. Init must run first, because
 * it fetches the managers that everything else checks for null.
 */
using SLG;
using SLG.UIElement;
using System.Collections.Generic;
using UnityEngine;

public class DlgHorcruxUpgradeChild : DlgChild
{
	public GameObject ActiveStageTip;
	public GameObject UnActiveStageTip;
	public GameObject MaxStageTip;
	public GameObject UnMaxStageTip;
	public UILabel ActiveStageLabel;
	public UILabel UnActiveStageLabel;
	public UILabel MaxStageLabel;
	public UILabel UnMaxStageLabel;
	public GameObject MaxStageNode;
	public GameObject UpgradeNode;
	public DlgInventoryItem NeedItem;
	public UILabel ItemNumLabel;
	public DlgButton ItemHoverBtn;
	public UILabel MoneyLabel;
	public DlgButton BuyBtn;
	public DlgCheckBox AutoCheck;
	public DlgButton UpgradeBtn;
	public DlgGridView AttrView;
	public GameObject PowerNode;
	public UILabel PowerLabel;
	public UILabel DescLabel;
	public DlgButton ActiveBtn;
	public DlgButton UnActiveBtn;
	private UEHostHorcrux mHorMan;
	private UEHostPackSet mPackSet;
	private uint mHorId;
	private HORCRUX_CONFIG mHorConfig;
	private UnlockHorInfo mHorInfo;
	/// <summary>
	/// Attributes of the current stage, looked up by attrType when open cells are filled.
	/// </summary>
	private List<HORCRUX_STAGE_CONFIG.HORCRUX_ATTR_ITEM> AttrLst;
	/// <summary>
	/// One entry per grid cell, each holding the attribute type and the stage at which it opens.
	/// </summary>
	private List<UEHostHorcrux.ATTR_OPEN_INFO> AttrOpenInfoLst;
	private UEHostHorcrux.HorcruxStageType mCurStageType;
	/// <summary>
	/// Collects elapsed milliseconds from Tick. Init sets its period to 200, so there is at most
	/// one auto attempt per 200 ms.
	/// </summary>
	private UECounter mAutoUpgradeCounter;
	/// <summary>
	/// Only the checkbox callback sets this. Tick clears it once an upgrade is no longer possible,
	/// and OnHide clears it too.
	/// </summary>
	private bool mAutoUpgrade;
	public int AutoUpgredateTime = 200;
	/// <summary>
	/// Registers each button callback only if that button is assigned, and starts with auto-upgrade
	/// unchecked.
	/// </summary>
	public override void Init()
	{
		base.Init();
		mHorMan = UEGlobal.GetHostHorcruxMan();
		mPackSet = UEGlobal.GetHostPackSet();
		if (BuyBtn != null)
		{
			BuyBtn.SetOnClickCallback(BuyBtnOnClick);
		}
		if (UpgradeBtn != null)
		{
			UpgradeBtn.SetOnClickCallback(UpgradeBtnOnClick);
		}
		if (ItemHoverBtn != null)
		{
			ItemHoverBtn.SetOnClickCallback(ItemHoverOnClick);
		}
		if (ActiveBtn != null)
		{
			ActiveBtn.SetOnClickCallback(ActiveBtnOnClick);
		}
		if (UnActiveBtn != null)
		{
			UnActiveBtn.SetOnClickCallback(UnActiveBtnOnClick);
		}
		if (AutoCheck != null)
		{
			AutoCheck.SetOnCheckCallback(AutoCheckOnClick);
			AutoCheck.SetChecked(false, true);
		}
		mAutoUpgradeCounter = new UECounter();
		mAutoUpgradeCounter.period = 200u;
	}
	public override void OnShow()
	{
		base.OnShow();
		RefreshConsumes();
	}
	/// <summary>
	/// A null uidata keeps the previous state. If the config lookup fails, mHorId and mHorConfig
	/// are still overwritten, but mHorInfo and the attribute lists keep their old values and no
	/// refresh runs.
	/// </summary>
	public void ResetHorcruxInfo(UIDataHorcrux uidata)
	{
		if (uidata == null)
		{
			return;
		}
		mHorId = uidata.tid;
		mHorConfig = UEHostHorcrux.GetHorcruxConfig(mHorId);
		if (mHorMan != null && mHorConfig != null)
		{
			mHorInfo = mHorMan.GetUnlockHorInfoById(mHorId);
			if (mHorInfo != null)
			{
				AttrLst = mHorMan.GetHorcruxAttrInfo(mHorId, mHorInfo.HorcruxStage);
				AttrOpenInfoLst = mHorInfo.GetAttrOpenInfo();
				if (AttrLst != null && AttrView != null)
				{
					// The grid is sized by the open-info list, not by AttrLst, so attributes that
					// are still locked also get a cell.
					AttrView.Init(AttrOpenInfoLst.Count, AttrCellCreate);
					AttrView.UpdateView();
				}
			}
			if (DescLabel != null)
			{
				DescLabel.text = uidata.desc;
			}
			// The cost item and the gold shown are those of the current stage.
			HORCRUX_STAGE_CONFIG currentStageConfig = mHorInfo != null ? mHorInfo.GetStageConfig() : null;
			if (currentStageConfig != null)
			{
				if (NeedItem != null)
				{
					NeedItem.SetItem(currentStageConfig.up_need_item_id);
				}
				if (MoneyLabel != null)
				{
					MoneyLabel.text = currentStageConfig.up_need_glod.ToString();
				}
			}
			RefreshStageInfo();
			RefreshConsumes();
			RefreshAttr();
			RefreshActive();
		}
	}
	/// <summary>
	/// Compares the cell's open stage with the current stage. For example, with OpenStage 3 at
	/// stage 2 the cell shows as locked. At stage 3 or above, the cell takes the AttrLst entry with
	/// the same attrType. If several entries match, the last one wins, and if none matches, the
	/// cell stays uninitialised.
	/// </summary>
	private void AttrCellCreate(DlgGridCell cell, int index)
	{
		DlgHorcruxAttrCell dlgHorcruxAttrCell = cell as DlgHorcruxAttrCell;
		if (dlgHorcruxAttrCell != null)
		{
			if (AttrOpenInfoLst[index].OpenStage <= mHorInfo.HorcruxStage)
			{
				for (int i = 0; i < AttrLst.Count; i++)
				{
					if (AttrLst[i].attrType == AttrOpenInfoLst[index].AttrType)
					{
						dlgHorcruxAttrCell.InitAttr(AttrLst[i]);
					}
				}
			}
			else
			{
				dlgHorcruxAttrCell.InitLockAttr(AttrOpenInfoLst[index]);
			}
		}
	}
	/// <summary>
	/// Each tip pair shows exactly one side. For example, with activeStage 5, maxStage 10 and stage
	/// 7, ActiveStageTip and UnMaxStageTip are on. The max and upgrade nodes follow the stage type,
	/// and any other type hides both.
	/// </summary>
	private void RefreshStageInfo()
	{
		if (mHorInfo != null)
		{
			mCurStageType = mHorInfo.GetStageType();
			if (ActiveStageTip != null)
			{
				ActiveStageTip.SetActive(mHorInfo.HorcruxStage >= mHorConfig.activeStage);
			}
			if (UnActiveStageTip != null)
			{
				UnActiveStageTip.SetActive(mHorInfo.HorcruxStage < mHorConfig.activeStage);
			}
			if (MaxStageTip != null)
			{
				MaxStageTip.SetActive(mHorInfo.HorcruxStage >= mHorConfig.maxStage);
			}
			if (UnMaxStageTip != null)
			{
				UnMaxStageTip.SetActive(mHorInfo.HorcruxStage < mHorConfig.maxStage);
			}
			if (ActiveStageLabel != null)
			{
				ActiveStageLabel.text = mHorConfig.activeStage.ToString();
			}
			if (MaxStageLabel != null)
			{
				MaxStageLabel.text = mHorConfig.maxStage.ToString();
			}
			if (UnActiveStageLabel != null)
			{
				UnActiveStageLabel.text = mHorConfig.activeStage.ToString();
			}
			if (UnMaxStageLabel != null)
			{
				UnMaxStageLabel.text = mHorConfig.maxStage.ToString();
			}
			if (MaxStageNode != null)
			{
				MaxStageNode.SetActive(this.mCurStageType == UEHostHorcrux.HorcruxStageType.Max);
			}
			if (UpgradeNode != null)
			{
				UpgradeNode.SetActive(this.mCurStageType == UEHostHorcrux.HorcruxStageType.Upgrade);
			}
		}
	}
	/// <summary>
	/// There are three cases. Below activeStage, both buttons are hidden. If this horcrux is the
	/// active one, only deactivate is shown. Otherwise only activate is shown.
	/// </summary>
	public void RefreshActive()
	{
		if (mHorMan != null && mHorConfig != null && mHorInfo != null)
		{
			if (mHorInfo.HorcruxStage < mHorConfig.activeStage)
			{
				if (ActiveBtn != null)
				{
					ActiveBtn.Hide();
				}
				if (UnActiveBtn != null)
				{
					UnActiveBtn.Hide();
				}
			}
			else if (mHorMan.GetActiveHorcruxId() == mHorId)
			{
				if (ActiveBtn != null)
				{
					ActiveBtn.Hide();
				}
				if (UnActiveBtn != null)
				{
					UnActiveBtn.Show();
				}
			}
			else
			{
				if (ActiveBtn != null)
				{
					ActiveBtn.Show();
				}
				if (UnActiveBtn != null)
				{
					UnActiveBtn.Hide();
				}
			}
		}
	}
	/// <summary>
	/// Writes owned over needed for the current stage's cost item. For example, 3 owned of 5 needed
	/// gives "3/5". The owned count stays 0 when the pack set is missing.
	/// </summary>
	public void RefreshConsumes()
	{
		if (mHorInfo == null || mHorConfig == null)
		{
			return;
		}
		HORCRUX_STAGE_CONFIG stageConfig = mHorInfo.GetStageConfig();
		if (stageConfig == null)
		{
			return;
		}
		UEHostHorcrux.HorcruxStageType stageType = mHorInfo.GetStageType();
		int num = 0;
		if (mPackSet != null)
		{
			num = mPackSet.GetItemNum(stageConfig.up_need_item_id, true);
		}
		if (ItemNumLabel != null)
		{
			ItemNumLabel.text = num + "/" + stageConfig.up_need_item_num;
		}
		if (BuyBtn != null)
		{
			BuyBtn.Show(false);
		}
	}
	/// <summary>
	/// Stars come from HorcruxStars indexed by each open cell's type index. Power is the sum over
	/// AttrLst of fight_power_base + stars[attrType] * power_each_up. For example, base 100 with 2
	/// stars at 15 each gives "+130". Entries whose attrType is outside the star array add nothing,
	/// and a total of 0 or less hides the power node.
	/// </summary>
	public void RefreshAttr()
	{
		if (mHorInfo == null)
		{
			return;
		}
		if (AttrView != null)
		{
			int cellCount = AttrView.GetCellCount();
			for (int i = 0; i < cellCount; i++)
			{
				DlgHorcruxAttrCell dlgHorcruxAttrCell = AttrView.GetCell(i) as DlgHorcruxAttrCell;
				if (dlgHorcruxAttrCell != null && dlgHorcruxAttrCell.IsOpen)
				{
					int typeIndex = dlgHorcruxAttrCell.GetTypeIndex();
					if (typeIndex >= 0 && typeIndex < mHorInfo.HorcruxStars.Length)
					{
						int attrStarNum = mHorInfo.HorcruxStars[typeIndex];
						dlgHorcruxAttrCell.SetAttrStar(attrStarNum);
					}
				}
			}
		}
		if (AttrLst != null && PowerLabel != null)
		{
			int num = 0;
			int num2 = 0;
			for (int j = 0; j < AttrLst.Count; j++)
			{
				num2 = AttrLst[j].attrType;
				if (num2 >= 0 && num2 < mHorInfo.HorcruxStars.Length)
				{
					num += AttrLst[j].fight_power_base + mHorInfo.HorcruxStars[num2] * AttrLst[j].power_each_up;
				}
			}
			if (num > 0)
			{
				if (PowerNode != null)
				{
					PowerNode.SetActive(true);
				}
				PowerLabel.text = "+" + num;
			}
			else if (PowerNode != null)
			{
				PowerNode.SetActive(false);
			}
		}
	}
	protected override void Tick()
	{
		base.Tick();
		// Converts frame seconds to whole milliseconds for the counter. For example, 0.0167 s
		// becomes 16.
		uint arg = (uint)(Time.deltaTime * 1000f);
		if (mAutoUpgrade && mAutoUpgradeCounter != null && mAutoUpgradeCounter.IncCounter(arg))
		{
			// Resets before the attempt, so the next attempt waits a full period whether or not
			// this one succeeds.
			mAutoUpgradeCounter.Reset(false);
			if (mHorInfo == null || !mHorInfo.CheckUpgrade(true))
			{
				// Turns auto-upgrade off both in the flag and on the checkbox, so the two stay in
				// step.
				mAutoUpgrade = false;
				if (AutoCheck != null)
				{
					AutoCheck.SetChecked(false, false);
				}
			}
			else
			{
				HorcruxUpgrade();
			}
		}
	}
	/// <summary>
	/// Leaving the panel always stops auto-upgrade, so hidden panels never send requests.
	/// </summary>
	public override void OnHide()
	{
		base.OnHide();
		mAutoUpgrade = false;
		if (AutoCheck != null)
		{
			AutoCheck.SetChecked(false, false);
		}
	}
	private void BuyBtnOnClick()
	{
		DlgGeneralItemBuy dlgGeneralItemBuy = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
		if (dlgGeneralItemBuy != null && mHorInfo != null)
		{
			HORCRUX_STAGE_CONFIG stageConfig = mHorInfo.GetStageConfig();
			if (stageConfig != null)
			{
				dlgGeneralItemBuy.InitData(stageConfig.up_need_item_id, -1);
			}
		}
	}
	private void UpgradeBtnOnClick()
	{
		HorcruxUpgrade();
	}
	private void BreakBuyBtnOnClick()
	{
		DlgGeneralItemBuy dlgGeneralItemBuy = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
		if (dlgGeneralItemBuy != null && mHorInfo != null)
		{
			HORCRUX_STAGE_CONFIG stageConfig = mHorInfo.GetStageConfig();
			if (stageConfig != null)
			{
				dlgGeneralItemBuy.InitData(stageConfig.break_next_need_item_id, -1);
			}
		}
	}
	private void ItemHoverOnClick()
	{
		HORCRUX_STAGE_CONFIG stageConfig = mHorInfo.GetStageConfig();
		if (stageConfig != null)
		{
			UIUtility.ShowIvtrItemHover(stageConfig.up_need_item_id, DlgEquipHover.From.Other);
		}
	}
	private void AutoCheckOnClick(bool check)
	{
		mAutoUpgrade = check;
	}
	/// <summary>
	/// Sends the request only when CheckUpgrade passes. Both the button and the auto timer go
	/// through here.
	/// </summary>
	private void HorcruxUpgrade()
	{
		if (mHorInfo != null && mHorInfo.CheckUpgrade(true))
		{
			UEC2SCmd.HorcruxUpgrade(mHorId);
		}
	}
	/// <summary>
	/// Sends true to make this horcrux the active one. The deactivate handler below sends false.
	/// </summary>
	private void ActiveBtnOnClick()
	{
		UEC2SCmd.HorcruxActive(mHorId, true);
	}
	private void UnActiveBtnOnClick()
	{
		UEC2SCmd.HorcruxActive(mHorId, false);
	}
	/// <summary>
	/// Updates for another horcrux id only refresh item counts. For this horcrux, stage info is
	/// refreshed only on reaching Max, which swaps the upgrade node for the max node. Stars and
	/// power are always redrawn, and the effect plays on each open cell whose type index equals
	/// attrIndex.
	/// </summary>
	public void HorcruxUpgradeRe(uint horcruxId, int attrIndex)
	{
		if (mHorInfo == null)
		{
			return;
		}
		if (horcruxId == mHorId)
		{
			if (mHorInfo.GetStageType() == UEHostHorcrux.HorcruxStageType.Max)
			{
				RefreshStageInfo();
			}
			RefreshAttr();
			if (AttrView != null)
			{
				int cellCount = AttrView.GetCellCount();
				for (int i = 0; i < cellCount; i++)
				{
					DlgHorcruxAttrCell dlgHorcruxAttrCell = AttrView.GetCell(i) as DlgHorcruxAttrCell;
					if (dlgHorcruxAttrCell != null && dlgHorcruxAttrCell.IsOpen)
					{
						int typeIndex = dlgHorcruxAttrCell.GetTypeIndex();
						if (typeIndex == attrIndex)
						{
							dlgHorcruxAttrCell.PlayEffect();
						}
					}
				}
			}
		}
		// Runs for every id, since an upgrade of any horcrux changes the owned item count.
		RefreshConsumes();
	}
}
