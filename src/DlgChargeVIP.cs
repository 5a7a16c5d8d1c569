/*
 * Shows the host player's VIP level, the charge still needed for the next level, and a pageable
 * list of the privileges for one VIP level per page. OnInit reads the player's VipInfo and fills
 * the header. It then picks the starting page: the lowest level whose gift is unclaimed, else the
 * next level. The Up and Down buttons move mNowUsePage by one. Each page change rebuilds
 * mChargeVipData through GetVipList before ScrollView.Init, because the create and select
 * callbacks index into that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UEUI;

//////////////////////////////////////////////////////////////////////////
// 充值VIP

public class DlgChargeVIP : DlgPanel
{
	/// <summary>
	/// Exclusive upper bound: pages and gift levels run from 1 to 20, as the loop in GetIndexForBuy
	/// and the check in OnDownBtnClick both use `&lt; MAX_VIP_LEVEL`.
	/// </summary>
	private const int MAX_VIP_LEVEL = 21;

	/// <summary>
	/// Shown instead of RootObj when the player has VIP level 0.
	/// </summary>
	public GameObject RootObj0;

	public GameObject			RootObj;

	public DlgScrollView		ScrollView;
	public UILabel				VipLevel;
	public UIProgressBar		VipProgressBar;
	public UILabel				VipCash;
	public DlgButton			UpBtn;
	public DlgButton			DownBtn;

	/// <summary>
	/// Taken from the host user in OnInit; CheckBoughtByLevel re-reads and overwrites it on every
	/// call.
	/// </summary>
	private UEHostVip mVip;

	private List<ChargeVipData> mChargeVipData;
	/// <summary>
	/// VIP level whose privileges are listed; it is also the index into UIDataUtil.GetLstVip(), so
	/// 0 is the non-VIP entry.
	/// </summary>
	private int                 mNowUsePage;

	/// <summary>
	/// 显示用数据
	/// </summary>
	public class ChargeVipData
	{
		/// <summary>
		/// Taken from the privilege row, not from the page, so it can differ from the page number.
		/// </summary>
		public int				vipLevel;			// Vip等级
		public string			vipPriName;			// 特权名称
		public string			icoRecommand;		// 是否展示图标
		public string			vipPriDesc;			// 特权描述
		public bool				open;				//是否是开启状态
		public int				linkID;				//链接id
		public int				isRecommand;		//是否推荐
		/// <summary>
		/// Set when the page is at most one level above the player's; the cell grays its background
		/// when this is false.
		/// </summary>
		public bool isGray;							//是否是灰色背景
		public bool isReached;						//是否达到
		public bool isBought;						//是否领取
	}

	public DlgChargeVIP()
	{
	}

	/// <summary>
	/// 继承自父类，初始化
	/// </summary>
	public override void OnInit()
	{
		base.OnInit ();

		// Without a host user or VipInfo, the buttons stay unbound and the list is never built.
		if (UEGlobal.GetHostUser() == null)
			return;

		mVip = UEGlobal.GetHostUser().VipInfo;
		if (mVip == null)
			return;

		if (UpBtn != null)
		{
			UpBtn.SetOnClickCallback(OnUpBtnClick);
		}

		if (DownBtn != null)
		{
			DownBtn.SetOnClickCallback(OnDownBtnClick);
		}

		if(RootObj0 != null && RootObj != null)
		{
			if (mVip.VipLevel > 0)
			{
				RootObj0.SetActive(false);
				RootObj.SetActive(true);

				if(VipLevel != null)
				{
					string text = string.Format(UEGlobal.GetString("VIP_LEVEL"), mVip.VipLevel);
					VipLevel.text = UIUtility.FormatVipText(text);
				}	

				// 获取Vip配置
				VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
				if (vipConfig == null)
					return;

				int needCharge = 0;

				if(mVip.VipLevel == 1)
				{
					UpBtn.gameObject.SetActive(false);
				}

				// needCharge is the cumulative charge of the next level: at level 3 it reads
				// level_conf[4].need_charge. At level 20 it stays 0.
				if (mVip.VipLevel < 20)
				{
					needCharge = vipConfig.level_conf[(mVip.VipLevel + 1)].need_charge;
				}

				if (VipCash != null)
				{
					if(mVip.VipLevel == 20)
					{
						VipCash.gameObject.SetActive(false);
						DownBtn.gameObject.SetActive(false);
					}
					else
					{
						// Remaining gap, e.g. need 1000 with CashAdd 650 gives 350, followed by
						// the formatted next level number.
						string text = string.Format(UEGlobal.GetString("VIP_GAP"), needCharge - mVip.CashAdd);
						VipCash.text = text + UIUtility.FormatVipText((mVip.VipLevel + 1).ToString());
					}

					
				}

				if (VipProgressBar != null)
				{
					if (mVip.VipLevel < 20)
					{
						// E.g. 650 / 1000 = 0.65. Level 20 skips the division (needCharge is 0
						// there) and shows a full bar.
						float progress =  (float)(mVip.CashAdd) / (float)needCharge;
						VipProgressBar.value = progress;
					}
					else
					{
						VipProgressBar.value = 1f;
					}
					
				}
			}		//if (mVip.VipLevel > 0)
			else
			{
				RootObj0.SetActive(true);
				RootObj.SetActive(false);
			}
		}
		
		// Page choice: at level 5 with gifts 1 and 2 claimed, GetIndexForBuy gives 3, so page 3.
		// With 1 to 5 all claimed it gives 6, so page 6. Level 0 opens page 0.
		if(ScrollView != null)
		{
			if(mVip.VipLevel == 20)
			{
				if(GetIndexForBuy() <= mVip.VipLevel && GetIndexForBuy() >0)
				{
					mNowUsePage = GetIndexForBuy();
				}
				else
				{
					mNowUsePage = mVip.VipLevel;
				}
			}
			else if(mVip.VipLevel > 0)
			{
				if(GetIndexForBuy() <= mVip.VipLevel + 1&& GetIndexForBuy() >0)
				{
					mNowUsePage = GetIndexForBuy();
				}				
				else
				{
					mNowUsePage = mVip.VipLevel + 1;
				}
			}
			else
			{
				mNowUsePage = mVip.VipLevel;
			}

			// Button visibility here overrides what the header step set, and follows the chosen
			// page rather than the player's level.
			if(mNowUsePage == 1)
			{
				UpBtn.gameObject.SetActive(false);
			}
			else{
				UpBtn.gameObject.SetActive(true);
			}

			if(mNowUsePage == 20)
			{
				DownBtn.gameObject.SetActive(false);
			}
			else
			{
				DownBtn.gameObject.SetActive(true);
			}

			// The list must be rebuilt before Init so the cell count and the callbacks' indices
			// match the same data.
			mChargeVipData = GetVipList(mNowUsePage);
			ScrollView.Init(mChargeVipData.Count, new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
												  new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
			ScrollView.UpdateView(-1);
		}
	}		//public override void OnInit()

	/// <summary>
	/// Moves one page toward level 1 and does nothing on page 1.
	/// </summary>
	private void OnUpBtnClick()
	{
		if (mNowUsePage - 1 >= 1)
		{
			mNowUsePage--;
			if(mNowUsePage == 1)
			{
				UpBtn.gameObject.SetActive(false);
			}
			else
			{
				UpBtn.gameObject.SetActive(true);
			}
			if(mNowUsePage == 20)
			{
				DownBtn.gameObject.SetActive(false);
			}
			else
			{
				DownBtn.gameObject.SetActive(true);
			}
			mChargeVipData = GetVipList(mNowUsePage);
			ScrollView.Init(mChargeVipData.Count, new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
												  new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
			ScrollView.UpdateView(-1);
		}

	}

	/// <summary>
	/// Moves one page toward level 20 and does nothing on page 20.
	/// </summary>
	private void OnDownBtnClick()
	{
		if (mNowUsePage + 1 < MAX_VIP_LEVEL)
		{
			mNowUsePage++;
			if(mNowUsePage == 1)
			{
				UpBtn.gameObject.SetActive(false);
			}
			else
			{
				UpBtn.gameObject.SetActive(true);
			}
			if(mNowUsePage == 20)
			{
				DownBtn.gameObject.SetActive(false);
			}
			else if(mNowUsePage == 15 && mVip.VipLevel < 15)
			{
				DownBtn.gameObject.SetActive(false);
			}
			else
			{
				DownBtn.gameObject.SetActive(true);
			}
			mChargeVipData = GetVipList(mNowUsePage);
			ScrollView.Init(mChargeVipData.Count, new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
												  new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
			ScrollView.UpdateView(-1);
		}

		
	}

	/// <summary>
	/// 整理数据
	/// </summary>
	/// <returns></returns>
	public List<ChargeVipData> GetVipList(int vipLevel)
	{
		if (mVip == null)
			return null;

		List<ChargeVipData> mChargeList = new List<ChargeVipData>();

		List<UIDataVip> vipList = UIDataUtil.GetLstVip();

		if (vipLevel >= vipList.Count)
		{
			return null;
		}
		else
		{
			for (int i = 0; i < 15; i++)
			{
				if (string.IsNullOrEmpty(vipList[vipLevel].privilegeInfos[i].privilege_name))
					break;
				ChargeVipData vipData = new ChargeVipData();

				if(vipLevel > 0)
				{
					vipData.open = true;
				}
				else
				{
					vipData.open = false;
				}

				if(vipLevel > mVip.VipLevel+1)
				{
					vipData.isGray = false;
				}
				else
				{
					vipData.isGray = true;
				}

				if(mVip.VipLevel < vipLevel)
				{
					vipData.isReached = false;
				}
				else
				{
					vipData.isReached = true;
				}


				// Every row of a page gets the same value, from that page's gift bit.
				vipData.isBought = CheckBoughtByLevel(vipLevel);

				vipData.vipLevel = vipList[vipLevel].privilegeInfos[i].privilege_level;
				vipData.vipPriName = vipList[vipLevel].privilegeInfos[i].privilege_name;
				vipData.vipPriDesc = vipList[vipLevel].privilegeInfos[i].privilege_desc;
				vipData.icoRecommand = vipList[vipLevel].privilegeInfos[i].privilege_ico;
				vipData.linkID = vipList[vipLevel].privilegeInfos[i].privilege_linkid;
				vipData.isRecommand = vipList[vipLevel].privilegeInfos[i].privilege_isrecommand;
				mChargeList.Add(vipData);
			}
		}
	
		return mChargeList;
	}

	/// <summary>
	/// 创建列表单元
	/// </summary>
	/// <param name="item"></param>
	/// <param name="index"></param>
	public void OnCreateScrollCell(DlgGridCell item, int index)
	{
		DlgChargeVIPCell cell = item.GetComponent<DlgChargeVIPCell>();
		if (cell != null)
		{
			cell.Init(mChargeVipData[index], index);
		}
	}

	public void OnSelectScrollCell(DlgGridCell cell, int index)
	{
		// Only rows with a positive linkID react to selection.
		if (mChargeVipData[index] != null && mChargeVipData[index].linkID > 0)
		{
			if (UEGlobal.GetLinkOperateMan() != null)
			{
				UEGlobal.GetLinkOperateMan().LinkOperate(mChargeVipData[index].linkID, string.Empty);
			}
			return;
		}

	}

	/// <summary>
	/// 检查VIP等级奖励是否领取
	/// </summary>
	/// <returns></returns>
	public bool CheckBoughtByLevel(int level)
	{
		bool isBought = false;
		if (UEGlobal.GetHostUser() == null)
			return false;

		mVip = UEGlobal.GetHostUser().VipInfo;
		if (mVip == null)
			return false;

		if (level <= mVip.VipLevel && level > 0)
		{
			isBought = (mVip.VipGiftReceived & ((uint)1 << level)) > 0 ? true : false;
		}

		return isBought;
	}

	/// <summary>
	/// 显示
	/// </summary>
	public override void OnShow()
	{
		// Rebuilds the current page on every show; a null list leaves the view unchanged.
		base.OnShow();

		mChargeVipData = GetVipList(mNowUsePage);

		if (ScrollView != null && mChargeVipData != null)
		{
			ScrollView.Init(mChargeVipData.Count, new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
												  new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
			ScrollView.UpdateView(-1);
		}
	}
	
	/// <summary>
	/// Returns the first level from 1 to 20 whose gift is not claimed. Since unreached levels count
	/// as unclaimed, this is at most VipLevel + 1 below level 20. It returns -1 only when all 20
	/// bits are set.
	/// </summary>
	public int GetIndexForBuy()
	{
		int retLevel = -1;
		for(int i =1;i<MAX_VIP_LEVEL;i++)
		{
			if(!CheckBoughtByLevel(i))
			{
				return i;
			}
		}
		return retLevel;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Drops the list that the cell callbacks index into.
		mChargeVipData = null;
	}
};
