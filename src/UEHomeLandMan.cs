/*
 * Keeps the client's view of player housing and drives the furniture, cell, maid and suit managers
 * that it fetches through UEGlobal. Server messages (the OnMsg* handlers) update the cached lists
 * Furnitures and houseInfoList and the current house identity. AddNewFurniture then sends each
 * entry either to the warehouse or to placement, in a fixed order. Tick must run every frame after
 * Init: outside a home instance it clears the cached state, and inside one it waits until all
 * furniture and maid entities are ready before it replays queued interactions, closes loading and
 * starts the delayed maid welcome. The cost and compose checks combine config prices with pack
 * item counts and the host's cash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UEHomeLandMan
{
	/// <summary>
	/// Plain record filled from server data and used for both the host's own house and the house
	/// being bid on. Init and ClearOnBidHouseInfo use house_state -1 to mean empty, and 1 means a
	/// bid is in progress. The getters below treat tid 0 as having no landmark and house_tid 0 as
	/// having no indoor house.
	/// </summary>
	public class HostHouseInfo
	{
		public int world_id;

		public int house_id;

		public int tid;

		public int house_state;

		public int time;

		public float livability;

		public int maintainstate;

		public int house_tid;

		public bool ishavemaid;

		public bool is_have_gift;

		public int comfortLevel;
	}

	public const float BidCoef = 1.1f;

	public long homeCash;

	/// <summary>
	/// Set by OnMsgSyncFurnitureInfo. CurrentHouseTid keys every INDOOR_CONFIG lookup for the house
	/// being viewed, and CurrentHouseOwnerId is compared with the host player id to decide
	/// owner-only UI such as the decoration push and the kick prompt.
	/// </summary>
	public uint CurrentLandMarkTid;

	public uint CurrentHouseTid;

	public long CurrentHouseOwnerId;

	public int CurrentHouseOwnerGender;

	public string CurrentHouseOwnerName;

	/// <summary>
	/// Loading-phase flags for Tick. The two *Init flags latch once their entities report ready,
	/// beginWelcom arms the delayed maid welcome, and closeLoading stops the loading dialog from
	/// reopening. Tick resets all four whenever the player is outside a home instance.
	/// </summary>
	private bool isMaidInit;

	private bool isFurnitureAllInit;

	private bool beginWelcom;

	private bool closeLoading;

	/// <summary>
	/// Loaded by Init. It stays null when the config manager is absent, and GetHouseXMLInfoByType
	/// then returns null for every type.
	/// </summary>
	public UEHomeInstanceConf homeInstanceInfo;

	/// <summary>
	/// The host's own house. SyncHostHomeInfo overwrites its fields in place rather than replacing
	/// the object, so a reference obtained from GetHostHomeInfo sees later updates.
	/// </summary>
	private UEHomeLandMan.HostHouseInfo hostHouseInfo = new UEHomeLandMan.HostHouseInfo();

	/// <summary>
	/// The house the host is bidding on. SetOnBidHouseInfo marks it with state 1, and
	/// ClearOnBidHouseInfo writes sentinel values (-1, and -100 for house_id).
	/// </summary>
	private UEHomeLandMan.HostHouseInfo onBid_houseinfo = new UEHomeLandMan.HostHouseInfo();

	/// <summary>
	/// Every furniture entry of the current house as the server sent it, keyed by index. statu 1
	/// counts as in use and any other value as unused. The list is cleared on a full sync and on
	/// leaving the home instance.
	/// </summary>
	public List<UEGSS2CSyncFurnitureInfo.Furniture_Info> Furnitures = new List<UEGSS2CSyncFurnitureInfo.Furniture_Info>();

	/// <summary>
	/// House listing merged by house_id in OnMsgHouseInfo and searched linearly by GetHouseInfo.
	/// </summary>
	public List<UEGSS2CSyncHouseInfo.house_info> houseInfoList = new List<UEGSS2CSyncHouseInfo.house_info>();

	/// <summary>
	/// Throttles Tick's dialog and loading checks to one pass per 500-unit period of the delTime
	/// values passed to Tick.
	/// </summary>
	private UECounter mCount = new UECounter();

	/// <summary>
	/// Counts one 1000-unit period after loading finishes before AllMaidWelcom fires.
	/// </summary>
	private UECounter mWelcomDelayCount = new UECounter();

	/// <summary>
	/// Staging lists for furniture added during a load (not a current buy). AddNewFurniture flushes
	/// normal entries before raise-type ones (put_type 1 or 2) and empties both lists after each
	/// call.
	/// </summary>
	private List<FurnitureInitInfo> normalAddLst = new List<FurnitureInitInfo>();

	private List<FurnitureInitInfo> raiseTypeLst = new List<FurnitureInitInfo>();

	/// <summary>
	/// Interactions that arrive while the player is entering or loading. Tick replays them once all
	/// furniture entities are initialized.
	/// </summary>
	private List<UEGSS2CHomeInteractionRe> OnInitInteractionList = new List<UEGSS2CHomeInteractionRe>();

	/// <summary>
	/// Replaced as a whole by RefreshHomeOpenWorld. GetOpenHomeWorldList hands out this same list
	/// instance.
	/// </summary>
	private List<int> openHomeWorldIds = new List<int>();

	/// <summary>
	/// Must run before Tick, because it sets both counter periods and resets the counters. It
	/// returns true only when the XML config manager exists and homeInstanceInfo could be
	/// requested; a false return leaves homeInstanceInfo unchanged.
	/// </summary>
	public bool Init()
	{
		this.mCount.period = 500u;
		this.mCount.Reset(false);
		this.mWelcomDelayCount.period = 1000u;
		this.mWelcomDelayCount.Reset(false);
		this.ClearOnBidHouseInfo();
		if (this.hostHouseInfo == null)
		{
			this.hostHouseInfo = new UEHomeLandMan.HostHouseInfo();
			this.hostHouseInfo.house_state = -1;
		}
		if (this.onBid_houseinfo == null)
		{
			this.onBid_houseinfo = new UEHomeLandMan.HostHouseInfo();
			this.onBid_houseinfo.house_state = -1;
		}
		if (UEXmlConfigMan.GetInstance() != null)
		{
			this.homeInstanceInfo = UEXmlConfigMan.GetInstance().GetConfig<UEHomeInstanceConf>(UEXmlConfigMan.ConfigType.HomeInstanceConf);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resolves CurrentHouseTid to an INDOOR_CONFIG, then uses its home_type to find the XML house
	/// entry. It returns null if the data manager, the config or a matching entry is missing. Each
	/// call repeats both lookups, and several callers invoke it more than once.
	/// </summary>
	public UEHomeInstanceConf.HouseInfo GetCurrentHouseXML()
	{
		DATA_TYPE dataType;
		DataMan dataMan = UEGlobal.GetDataMan();
		if (dataMan != null)
		{
			INDOOR_CONFIG indoorConfig = dataMan.GetData(this.CurrentHouseTid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as INDOOR_CONFIG;
			if (indoorConfig != null)
			{
				return this.GetHouseXMLInfoByType(indoorConfig.home_type);
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search in which the first entry with a matching type wins, so any later duplicates of
	/// a type are never returned.
	/// </summary>
	private UEHomeInstanceConf.HouseInfo GetHouseXMLInfoByType(int type)
	{
		if (this.homeInstanceInfo != null)
		{
			for (int i = 0; i < this.homeInstanceInfo.houseInfo.Count; i++)
			{
				if (this.homeInstanceInfo.houseInfo[i].type == type)
				{
					return this.homeInstanceInfo.houseInfo[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Callback with a (bool, object) shape. On b true, obj must be a house_info: the direct cast
	/// throws InvalidCastException for another type, and a null obj is simply skipped. EnterHome
	/// receives the house owner's id, not the house id.
	/// </summary>
	public void GoInHouse(bool b, object obj)
	{
		if (b)
		{
			UEGSS2CSyncHouseInfo.house_info houseInfo = (UEGSS2CSyncHouseInfo.house_info)obj;
			if (houseInfo != null)
			{
				UEC2SCmd.EnterHome(houseInfo.owner_id);
			}
		}
	}

	/// <summary>
	/// Matches on house_id even though the parameter is named houseIndex. It returns the first
	/// match, or null when nothing matches.
	/// </summary>
	public UEGSS2CSyncHouseInfo.house_info GetHouseInfo(int houseIndex)
	{
		for (int i = 0; i < this.houseInfoList.Count; i++)
		{
			if (this.houseInfoList[i].house_id == houseIndex)
			{
				return this.houseInfoList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Navigates the host player to the object registered for HomeTid with type
	/// Just_For_Pathfinding. GetHostPlayer is not null-checked here.
	/// </summary>
	public void NavToHome(uint HomeTid, int instanceId)
	{
		UEHomeLandObjMan homeLandObjMan = UEGlobal.GetHomeLandObjMan();
		if (homeLandObjMan != null)
		{
			Vector3 homeLandObjPos = homeLandObjMan.GetHomeLandObjPos(HomeTid, UEHomeLandObjType.Just_For_Pathfinding);
			UEGlobal.GetHostPlayer().NavToPos(homeLandObjPos, instanceId, null, true, true, false);
		}
	}

	/// <summary>
	/// result 0 means decoration may begin. The handler opens the decoration and joystick dialogs,
	/// switches the camera to the HOME controller and initializes it, installs a custom pick
	/// handler so touches resolve to the selected furniture, and hides the host's head and stops
	/// auto-move. result 1 prompts the kick dialog only when the host owns the current house; every
	/// other result does nothing.
	/// </summary>
	public void OnMsgBeginDecoratuin(UEGSS2CHomeBeginDecorationRe cmd)
	{
		if (cmd.result == 0)
		{
			UEGlobal.GetUIMan().OpenDialog<DlgHomeDecoration>(false);
			UEGlobal.GetUIMan().OpenDialog<DlgJoystick>(false);
			if (UEGlobal.GetCamCtrlMan() != null)
			{
				UEGlobal.GetCamCtrlMan().SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.HOME, true);
				UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome().Init();
			}
			EasyTouch.SetCustomPickHandler(new EasyTouch.GetCustomPickGameObject(UEHomeCellMan.PickCurSelectedFurniture));
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
			if (hostPlayer != null && hostPlayer.FSM != null)
			{
				hostPlayer.ShowHead(false);
				hostPlayer.FSM.StopAutoMove(true);
			}
		}
		else if (cmd.result == 1 && this.CurrentHouseOwnerId == UEGlobal.GetHostPlayerID())
		{
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("HOME_DECORATION_KICK_OTHER"), string.Empty, new DlgMsgBox.DelegateMsgBox(this.CallbackKick), null, null, null, false, false, false);
		}
	}

	/// <summary>
	/// Matches the DelegateMsgBox signature, so the extra parameters are ignored. Only the OK
	/// button sends the kick request.
	/// </summary>
	public void CallbackKick(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null, object info3 = null)
	{
		if (btn == DlgMsgBox.MB_BUTTON.OK)
		{
			UEC2SCmd.HomeKickOut();
		}
	}

	/// <summary>
	/// Merges a house update by house_id. Every entry with that id gets owner_id, owner_name, statu
	/// and vip_level copied in, and its other fields keep their old values. When no entry matches,
	/// the incoming object itself is stored.
	/// </summary>
	public void OnMsgHouseInfo(UEGSS2CSyncHouseInfo.house_info houseInfo)
	{
		bool found = false;
		for (int i = 0; i < this.houseInfoList.Count; i++)
		{
			if (this.houseInfoList[i].house_id == houseInfo.house_id)
			{
				found = true;
				this.houseInfoList[i].owner_id = houseInfo.owner_id;
				this.houseInfoList[i].owner_name = houseInfo.owner_name;
				this.houseInfoList[i].statu = houseInfo.statu;
				this.houseInfoList[i].vip_level = houseInfo.vip_level;
			}
		}
		if (!found)
		{
			this.houseInfoList.Add(houseInfo);
		}
	}

	/// <summary>
	/// Pushes the current house XML's light and fireplace positions as global shader vectors with w
	/// = 1. If the master world's instance has shadows enabled, it also sets a light direction
	/// built from the shadow rotation angles.
	/// </summary>
	public void SetLightShader()
	{
		if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().GetCurrentHouseXML() != null)
		{
			Vector3 lightPosXYZ = UEGlobal.GetHomelandMan().GetCurrentHouseXML().LightPosXYZ;
			Vector4 v = new Vector4(lightPosXYZ.x, lightPosXYZ.y, lightPosXYZ.z, 1f);
			Shader.SetGlobalVector("_LightPostion0", v);
			lightPosXYZ = UEGlobal.GetHomelandMan().GetCurrentHouseXML().FirePlacePosXYZ;
			v = new Vector4(lightPosXYZ.x, lightPosXYZ.y, lightPosXYZ.z, 1f);
			Shader.SetGlobalVector("_LightPostion1", v);
			UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
			if (furnitureMan != null && furnitureMan.masterWorld != null)
			{
				int instanceID = furnitureMan.masterWorld.InstanceID;
				InstanceInfo instanceInfo = UEGlobal.GetInstanceInfo(instanceID);
				if (instanceInfo != null && instanceInfo.shadowEnable)
				{
					// Example: shadowRotationX 90 and Y 0 rotate forward (0,0,1) about the X axis
					// to (0,-1,0), a straight-down direction. Passing a Vector3 to SetGlobalVector
					// converts it to a Vector4 with w = 0.
					Quaternion quaternion = Quaternion.identity;
					quaternion.eulerAngles = new Vector3(instanceInfo.shadowRotationX, instanceInfo.shadowRotationY, 0f);
					Vector3 vector = quaternion * Vector3.forward;
					lightPosXYZ = vector.normalized;
					Shader.SetGlobalVector("_DirLight", lightPosXYZ);
				}
			}
		}
	}

	/// <summary>
	/// Appends each entry to Furnitures first, even when its config is missing. Entries with statu
	/// 0 go to the warehouse: a notice is shown for a current buy, then both the object at index
	/// and the preview object are deleted from the scene. Placed entries become FurnitureInitInfo
	/// and are added either at once or after the loop, depending on isCurrentBuy and the put type.
	/// </summary>
	public void AddNewFurniture(UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo[] infos, bool isCurrentBuy)
	{
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
		if (furnitureMan == null || homeCellMan == null)
		{
			return;
		}
		List<FurnitureInitInfo> currentBuyRaiseLst = new List<FurnitureInitInfo>();
		for (int n = 0; n < infos.Length; n++)
		{
			UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo info = infos[n];
			this.Furnitures.Add(info);
			DATA_TYPE dataType;
			DataMan dataMan = UEGlobal.GetDataMan();
			if (dataMan != null)
			{
				FURNITURE_CONFIG furnitureConfig = dataMan.GetData((uint)info.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
				if (furnitureConfig != null)
				{
					// statu 0 means the item ends up unplaced.
					if (info.statu == 0)
					{
						if (isCurrentBuy)
						{
							// buy_type 3 is the compose path. It plays the cart's tween for the
							// preview id instead of a plain purchase notice.
							if (furnitureConfig.buy_type == 3)
							{
								UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_COMPOSE_OK_IN_WAREHOUSE"), furnitureConfig.name), DlgTipMan.MessageType.SUCCES, false);
								DlgHomeShoppingCart cartDialog = UEGlobal.GetUIMan().GetDialog<DlgHomeShoppingCart>();
								if (cartDialog != null)
								{
									cartDialog.PlayTweenByMid(info.previewId);
								}
							}
							else
							{
								UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_BUY_OK_IN_WAREHOUSE"), furnitureConfig.name), DlgTipMan.MessageType.ERROR, false);
							}
						}
						furnitureMan.DeleteFurnitureByIndex(info.index);
						furnitureMan.DeleteFurnitureByIndex(info.previewId);
					}
					else
					{
						// isLoadingInit is true only for non-purchase adds such as the full sync
						// in OnMsgSyncFurnitureInfo.
						FurnitureInitInfo initInfo = new FurnitureInitInfo
						{
							dirType = info.dir,
							mid = info.index,
							cellX = info.cellX,
							cellZ = info.cellZ,
							tid = (uint)info.tid,
							isLoadingInit = !isCurrentBuy
						};
						if (isCurrentBuy)
						{
							if (furnitureConfig.buy_type == 3)
							{
								UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_COMPOSE_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);
								DlgHomeShoppingCart cartDialog2 = UEGlobal.GetUIMan().GetDialog<DlgHomeShoppingCart>();
								if (cartDialog2 != null)
								{
									cartDialog2.PlayTweenByMid(info.previewId);
								}
								else
								{
									// The decoration dialog's compose animation plays only when
									// the shopping cart dialog is not open.
									DlgHomeDecoration decorationDialog = UEGlobal.GetUIMan().GetDialog<DlgHomeDecoration>();
									if (decorationDialog != null)
									{
										decorationDialog.PlayComposeAnim();
									}
								}
							}
							// The preview object is deleted before the real furniture is added
							// under its server index.
							furnitureMan.DeleteFurnitureByIndex(info.previewId);
							if (furnitureConfig.put_type == 1 || furnitureConfig.put_type == 2)
							{
								currentBuyRaiseLst.Add(initInfo);
							}
							else
							{
								furnitureMan.AddBuyFurniture(initInfo, true);
								homeCellMan.SelectFurnitureForUI(info.index);
							}
						}
						else if (UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)furnitureConfig.furniture_type) == FurnitureLogicType.SingleFixed)
						{
							furnitureMan.AddBuyFurniture(initInfo, true);
						}
						else if (furnitureConfig.put_type == 1 || furnitureConfig.put_type == 2)
						{
							this.raiseTypeLst.Add(initInfo);
						}
						else
						{
							this.normalAddLst.Add(initInfo);
						}
					}
				}
			}
		}
		// Order after the loop: current-buy raise types, then staged normal entries, then staged
		// raise entries. Example: a loading batch [B raise, C normal] adds C before B. A
		// current-buy batch [A normal, B raise] adds and selects A inside the loop and B
		// afterwards, so B is the final selection.
		for (int i = 0; i < currentBuyRaiseLst.Count; i++)
		{
			furnitureMan.AddBuyFurniture(currentBuyRaiseLst[i], true);
			homeCellMan.SelectFurnitureForUI(currentBuyRaiseLst[i].mid);
		}
		for (int j = 0; j < this.normalAddLst.Count; j++)
		{
			furnitureMan.AddBuyFurniture(this.normalAddLst[j], true);
		}
		this.normalAddLst.Clear();
		for (int k = 0; k < this.raiseTypeLst.Count; k++)
		{
			furnitureMan.AddBuyFurniture(this.raiseTypeLst[k], true);
		}
		this.raiseTypeLst.Clear();
	}

	/// <summary>
	/// Full resync of the house being viewed. The identity fields are written first because
	/// SetLightShader and the cell rebuild read CurrentHouseTid. Furnitures is then rebuilt through
	/// AddNewFurniture as a load, not a purchase.
	/// </summary>
	public void OnMsgSyncFurnitureInfo(UEGSS2CSyncFurnitureInfo cmd)
	{
		this.CurrentHouseOwnerId = cmd.owner_id;
		this.CurrentLandMarkTid = (uint)cmd.landmark_tid;
		this.CurrentHouseTid = (uint)cmd.home_tid;
		this.CurrentHouseOwnerGender = cmd.gender;
		this.CurrentHouseOwnerName = cmd.owner_name;
		this.Furnitures.Clear();
		if (UEGlobal.GetHomeCellMan() != null)
		{
			UEGlobal.GetHomeCellMan().InitHouseBaseCell();
		}
		this.SetLightShader();
		this.AddNewFurniture(cmd.infos, false);
		UEHomeMaidMan homeMaidMan = UEGlobal.GetHomeMaidMan();
		if (homeMaidMan != null)
		{
			// The unlocked maid list is rebuilt from scratch. Up to maid_size entries of maids are
			// read, so maids must hold at least that many, and slots that are null or have a tid
			// of zero or less are skipped.
			homeMaidMan.unlockMaid.Clear();
			if (cmd.maids != null)
			{
				for (int i = 0; i < cmd.maid_size; i++)
				{
					if (cmd.maids[i] != null && cmd.maids[i].tid > 0L)
					{
						homeMaidMan.AddMaid((uint)cmd.maids[i].tid);
					}
				}
			}
			// A maid is activated only when the active slot carries a positive tid.
			if (cmd._active.tid > 0L)
			{
				homeMaidMan.ActiveMaid(cmd._active.index, (uint)cmd._active.tid);
			}
		}
		UEHomeSuitMan homeSuitMan = UEGlobal.GetHomeSuitMan();
		if (homeSuitMan != null)
		{
			// Suits are cleared and then recomputed from the furniture now in use, after all
			// furniture has been added.
			homeSuitMan.ResetSetSuitList();
			homeSuitMan.SetSuitListWithAllFurnitureInUse();
		}
	}

	/// <summary>
	/// For buyType 1, all furniture is put out before AddNewFurniture and back in afterwards, and
	/// then the cart refreshes. For buyType 0, only the raise-type furniture standing in the cells
	/// of the first preview object is wrapped, and only when that preview is a raisable floor. Any
	/// other buyType, or an empty infos array, changes no furniture, but suits are still
	/// recomputed.
	/// </summary>
	public void OnMsgBuyFurniture(UEGSS2CBuyFurnitureRe cmd)
	{
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		if (furnitureMan != null)
		{
			if (cmd.buyType == 1)
			{
				furnitureMan.DelayFurniturePutOut();
				this.AddNewFurniture(cmd.infos, true);
				furnitureMan.DelayFurniturePutIn();
				DlgHomeShoppingCart dialog = UEGlobal.GetUIMan().GetDialog<DlgHomeShoppingCart>();
				if (dialog != null)
				{
					dialog.Refresh();
				}
			}
			else if (cmd.buyType == 0)
			{
				// This stays empty unless the preview is a raisable floor, in which case the
				// put-out and put-in calls receive an empty list.
				List<int> raisedLst = new List<int>();
				if (cmd.infos != null && cmd.infos.Length > 0)
				{
					UEHomeFurnitureNormal normalFurniture = furnitureMan.GetFurnitureObj(cmd.infos[0].previewId) as UEHomeFurnitureNormal;
					if (normalFurniture != null && normalFurniture.FurnitureMask == UEHomeFurnitureNormal.MASK_FLOOR && normalFurniture.allowRaise)
					{
						raisedLst = normalFurniture.GetFurnitureInCell(CellSpecialFurnitureType.RAISE);
					}
					furnitureMan.DelayFurniturePutOutByList(raisedLst);
					this.AddNewFurniture(cmd.infos, true);
					furnitureMan.DelayFurniturePutInByList(raisedLst);
					// The wrapped pieces are taken off the delay-delete list so the put-out step
					// does not remove them for good.
					for (int i = 0; i < raisedLst.Count; i++)
					{
						furnitureMan.RemoveInDelayDeleteList(raisedLst[i]);
					}
				}
			}
		}
		UEHomeSuitMan homeSuitMan = UEGlobal.GetHomeSuitMan();
		if (homeSuitMan != null)
		{
			homeSuitMan.SetSuitListWithAllFurnitureInUse();
		}
	}

	/// <summary>
	/// Single-fixed furniture is re-added from the upgraded info as a current buy. The entry for
	/// deleteId is then dropped from Furnitures, which touches only the local list and leaves scene
	/// objects alone.
	/// </summary>
	public void OnMsgUpgradeFurniture(UEGSS2CFurnitureUpgradeRe cmd)
	{
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		if (furnitureMan != null)
		{
			if (furnitureMan.isSingleFixedFurniture((uint)cmd.info.tid))
			{
				UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo[] infos = new UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo[]
				{
					cmd.info
				};
				this.AddNewFurniture(infos, true);
			}
			this.DeleteFurnitureData(cmd.deleteId);
			DlgHomeFurnitureStore dialog = UEGlobal.GetUIMan().GetDialog<DlgHomeFurnitureStore>();
			if (dialog != null && dialog.typeView != null)
			{
				// The selected cell index is captured before Init and reapplied afterwards, so the
				// store view keeps its selection across the rebuild.
				int curSelectlIndex = dialog.typeView.CurSelectlIndex;
				dialog.Init();
				dialog.typeView.SelectCell(curSelectlIndex, true);
			}
		}
		UEHomeSuitMan homeSuitMan = UEGlobal.GetHomeSuitMan();
		if (homeSuitMan != null)
		{
			homeSuitMan.SetSuitListWithAllFurnitureInUse();
		}
	}

	/// <summary>
	/// Applies a single put or take-back. tid must be non-negative and both managers must exist,
	/// otherwise only the suit refresh runs.
	/// </summary>
	public void OnMsgPutFurniture(UEGSS2CPutFurnitureRe cmd)
	{
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
		if (homeCellMan != null && furnitureMan != null && cmd.info != null && cmd.info.tid >= 0)
		{
			// A take-back (statu 0) of single-fixed furniture returns immediately, so neither
			// Furnitures nor the suit list is updated for it.
			if (cmd.info.statu == 0)
			{
				if (furnitureMan.isSingleFixedFurniture((uint)cmd.info.tid))
				{
					return;
				}
				furnitureMan.DeleteFurnitureByIndex(cmd.info.index);
				UEGlobal.GetHomeCellMan().ResetCurrentSelectFurnitureCellPos();
			}
			else
			{
				FurnitureInitInfo furnitureInitInfo = new FurnitureInitInfo();
				furnitureInitInfo.dirType = cmd.info.dir;
				furnitureInitInfo.mid = cmd.info.index;
				furnitureInitInfo.cellX = cmd.info.cellX;
				furnitureInitInfo.cellZ = cmd.info.cellZ;
				furnitureInitInfo.tid = (uint)cmd.info.tid;
				// Single-fixed pieces are created fresh and selected in decorate mode. All other
				// pieces already exist in the scene and are only moved.
				if (furnitureMan.isSingleFixedFurniture(furnitureInitInfo.tid))
				{
					furnitureMan.AddBuyFurniture(furnitureInitInfo, false);
					homeCellMan.SelectFurnitureInDecorate(furnitureInitInfo.mid);
				}
				else
				{
					furnitureMan.SetFurniturePos(furnitureInitInfo);
				}
			}
			// Every local entry with the same index is replaced by the server's info object, so
			// statu and position follow the reply.
			int i = 0;
			while (i < this.Furnitures.Count)
			{
				if (this.Furnitures[i].index == cmd.info.index)
				{
					this.Furnitures[i] = cmd.info;
				}
				i++;
			}
		}
		UEHomeSuitMan homeSuitMan = UEGlobal.GetHomeSuitMan();
		if (homeSuitMan != null)
		{
			homeSuitMan.SetSuitListWithAllFurnitureInUse();
		}
	}

	/// <summary>
	/// Local-only status change: statu becomes 1 when putIn is true and 0 otherwise, for every
	/// entry with index Mid.
	/// </summary>
	public void PutFurnitureData(int Mid, bool putIn)
	{
		for (int i = 0; i < this.Furnitures.Count; i++)
		{
			if (this.Furnitures[i].index == Mid)
			{
				this.Furnitures[i].statu = ((!putIn) ? 0 : 1);
			}
		}
	}

	/// <summary>
	/// Removes matching entries from the local list only; scene objects are untouched.
	/// </summary>
	public void DeleteFurnitureData(int Mid)
	{
		for (int i = 0; i < this.Furnitures.Count; i++)
		{
			if (this.Furnitures[i].index == Mid)
			{
				this.Furnitures.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// When the command is an enter interaction, or the loading dialog is showing, it is flagged
	/// isEnter and queued, and Tick replays it after all furniture entities are initialized.
	/// Otherwise it starts immediately.
	/// </summary>
	public void OnMsgStarInteractionAction(UEGSS2CHomeInteractionRe cmd)
	{
		bool isLoading = false;
		DlgLoading dialog = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
		if (dialog != null && dialog.IsShow())
		{
			isLoading = true;
		}
		if (cmd.isEnter || isLoading)
		{
			cmd.isEnter = true;
			this.OnInitInteractionList.Add(cmd);
		}
		else
		{
			this.StarInteraction(cmd.furniture_index, cmd.interaction_index, cmd.roleId, cmd.isEnter);
		}
	}

	/// <summary>
	/// Disables the furniture's event flag and marks the hang point as used by playerID, even if
	/// the player cannot be found. It then records the furniture and hang ids on the player, fires
	/// the interaction event on the host or other-player FSM, and hands the furniture to the
	/// resulting state to rotate toward.
	/// </summary>
	public void StarInteraction(int furnitureIndex, int interactIndex, long playerID, bool isEnter)
	{
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		if (furnitureMan != null)
		{
			UEHomeFurnitureObjBase furnitureObj = furnitureMan.GetFurnitureObj(furnitureIndex);
			if (furnitureObj != null && furnitureObj.InteractOperate != null)
			{
				furnitureObj.InteractOperate.isEventActive = false;
				UEInteractFurnitureActionOperate.FURNITTURE_HANG_POINT_INTERACT furnitureHang = furnitureObj.InteractOperate.GetFurnitureHang(interactIndex);
				if (furnitureHang != null)
				{
					furnitureHang.isUsingPlayerId = playerID;
				}
				UEPlayer player = UEGlobal.GetPlayer(playerID, 0u, false);
				if (player != null && player.furnitureInteract != null)
				{
					player.furnitureInteract.furnitureId = furnitureIndex;
					player.furnitureInteract.hangInteractId = interactIndex;
					if (player.IsHostPlayer())
					{
						UEHostPlayer hostPlayer = player as UEHostPlayer;
						if (hostPlayer != null && hostPlayer.FSM != null)
						{
							hostPlayer.FSM.OnEvent(EVENT_ID.EVENT_FURNITURE_INTERACTION);
							UEHostStateFunritureInteraction hostState = hostPlayer.FSM.GetCurStateAs_FunritureInteraction();
							if (hostState != null)
							{
								hostState.RoteToInteract(furnitureObj, isEnter);
							}
						}
					}
					else
					{
						UEElsePlayer elsePlayer = player as UEElsePlayer;
						if (elsePlayer != null && elsePlayer.FSM != null)
						{
							elsePlayer.FSM.OnEvent(EVENT_ID.EVENT_FURNITURE_INTERACTION);
							UEElsePlayerStateFunritureInteraction elseState = elsePlayer.FSM.GetCurStateAs_FunritureInteraction();
							if (elseState != null)
							{
								elseState.RoteToInteract(furnitureObj, isEnter);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Drops queued interactions with the same role, furniture and hang ids so Tick will not replay
	/// one that has already ended, then ends the interaction.
	/// </summary>
	public void OnMsgEndInteractionAction(UEGSS2CHomeInteractionEndRe cmd)
	{
		for (int i = 0; i < this.OnInitInteractionList.Count; i++)
		{
			UEGSS2CHomeInteractionRe interaction = this.OnInitInteractionList[i];
			if (interaction != null && interaction.roleId == cmd.roleId && interaction.furniture_index == cmd.furniture_index && interaction.interaction_index == cmd.interaction_index)
			{
				this.OnInitInteractionList.RemoveAt(i);
			}
		}
		this.EndInteraction(cmd.roleId, cmd.furniture_index, cmd.interaction_index);
	}

	/// <summary>
	/// When the client's recorded furniture or hang id differs from the server's, the mismatch is
	/// logged and the server's values are adopted. Both casts are tried, so whichever player type
	/// matches gets the event fired and its interaction state set to END.
	/// </summary>
	public void EndInteraction(long playerId, int furnitureId, int interactionId)
	{
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		UEPlayer player = UEGlobal.GetPlayer(playerId, 0u, false);
		if (player != null && player.furnitureInteract != null)
		{
			if (player.furnitureInteract.furnitureId != furnitureId || player.furnitureInteract.hangInteractId != interactionId)
			{
				BelraVex.UELogMan.LogError(string.Concat(new object[]
				{
					"player.furnitureInteract data is not same! server is:",
					furnitureId,
					"_",
					interactionId,
					"client is ",
					player.furnitureInteract.furnitureId,
					"_",
					player.furnitureInteract.hangInteractId
				}), BelraVex.LoggerFile.LF_DEFAULT);
				player.furnitureInteract.furnitureId = furnitureId;
				player.furnitureInteract.hangInteractId = interactionId;
			}
			UEHostPlayer hostPlayer = player as UEHostPlayer;
			if (hostPlayer != null && hostPlayer != null && hostPlayer.FSM != null)
			{
				hostPlayer.FSM.OnEvent(EVENT_ID.EVENT_FURNITURE_INTERACTION);
				UEHostStateFunritureInteraction hostState = hostPlayer.FSM.GetCurStateAs_FunritureInteraction();
				if (hostState != null)
				{
					hostState.state = UEHostStateFunritureInteraction.State.END;
				}
			}
			UEElsePlayer elsePlayer = player as UEElsePlayer;
			if (elsePlayer != null && elsePlayer != null && elsePlayer.FSM != null)
			{
				elsePlayer.FSM.OnEvent(EVENT_ID.EVENT_FURNITURE_INTERACTION);
				UEElsePlayerStateFunritureInteraction elseState = elsePlayer.FSM.GetCurStateAs_FunritureInteraction();
				if (elseState != null)
				{
					elseState.state = UEElsePlayerStateFunritureInteraction.State.END;
				}
			}
		}
	}

	/// <summary>
	/// Scans the full shop list, not only owned items. A tid is tested for compose only when the
	/// upgrade manager exists and reports that CanUpgradeBase is false, and the first composable
	/// tid returns true. If the upgrade manager is missing, nothing is tested and the result is
	/// false.
	/// </summary>
	public bool isAnyOneCanCompose()
	{
		Dictionary<int, Dictionary<int, List<uint>>> shopList = this.GetShopList(false);
		using (Dictionary<int, Dictionary<int, List<uint>>>.Enumerator enumerator = shopList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.Value != null)
				{
					using (Dictionary<int, List<uint>>.Enumerator enumerator2 = enumerator.Current.Value.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							if (enumerator2.Current.Value != null)
							{
								List<uint> value = enumerator2.Current.Value;
								for (int i = 0; i < value.Count; i++)
								{
									if (UEGlobal.GetHomeFunitureUpgradeMan() != null && !UEGlobal.GetHomeFunitureUpgradeMan().CanUpgradeBase(value[i]))
									{
										if (this.isFurnitureCanCompose(value[i], false))
										{
											return true;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	public Dictionary<int, Dictionary<int, List<uint>>> GetShopList(bool isOnlyOwn)
	{
		return this.GetShopListSelf(isOnlyOwn);
	}

	/// <summary>
	/// Builds a SpecialType → DetailType → DataID list map. The keys are created even when
	/// CanAddInDataLst rejects the id, so an owned-only query can contain empty lists. Example: an
	/// unowned item with special 2 and detail 5 under isOnlyOwn still yields shopList[2][5] = [].
	/// </summary>
	public Dictionary<int, Dictionary<int, List<uint>>> GetShopListSelf(bool isOnlyOwn)
	{
		Dictionary<int, Dictionary<int, List<uint>>> shopList = new Dictionary<int, Dictionary<int, List<uint>>>();
		List<UIDataHomeFurniture> homeFurniture = this.GetHomeFurniture(isOnlyOwn);
		for (int i = 0; i < homeFurniture.Count; i++)
		{
			Dictionary<int, List<uint>> detailDict;
			shopList.TryGetValue(homeFurniture[i].SpecialType, out detailDict);
			if (detailDict != null)
			{
				List<uint> detailLst;
				detailDict.TryGetValue(homeFurniture[i].DetailType, out detailLst);
				if (detailLst != null)
				{
					if (this.CanAddInDataLst(isOnlyOwn, homeFurniture[i].DataID))
					{
						detailLst.Add(homeFurniture[i].DataID);
					}
				}
				else
				{
					detailLst = new List<uint>();
					if (this.CanAddInDataLst(isOnlyOwn, homeFurniture[i].DataID))
					{
						detailLst.Add(homeFurniture[i].DataID);
					}
					detailDict.Add(homeFurniture[i].DetailType, detailLst);
				}
			}
			else
			{
				List<uint> newLst = new List<uint>();
				if (this.CanAddInDataLst(isOnlyOwn, homeFurniture[i].DataID))
				{
					newLst.Add(homeFurniture[i].DataID);
				}
				detailDict = new Dictionary<int, List<uint>>();
				detailDict.Add(homeFurniture[i].DetailType, newLst);
				shopList.Add(homeFurniture[i].SpecialType, detailDict);
			}
		}
		return shopList;
	}

	/// <summary>
	/// With isOnlyOwn, this needs at least one local entry of Fid whose statu is not 1 (index 2 of
	/// GetFurnitureNumByTid). Without it, every id passes.
	/// </summary>
	private bool CanAddInDataLst(bool isOnlyOwn, uint Fid)
	{
		bool result = false;
		if (isOnlyOwn)
		{
			if (this.GetFurnitureNumByTid(Fid)[2] > 0)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Default pieces are listed only when they are among the current house's default tids, and
	/// every other piece is filtered by CanAddInList.
	/// </summary>
	private List<UIDataHomeFurniture> GetHomeFurniture(bool isOnlyOwn)
	{
		List<UIDataHomeFurniture> result = new List<UIDataHomeFurniture>();
		List<UIDataHomeFurniture> lstHomeFurniture = UIDataUtil.GetLstHomeFurniture();
		for (int i = 0; i < lstHomeFurniture.Count; i++)
		{
			bool canAdd = false;
			if (lstHomeFurniture[i].isDefault)
			{
				if (this.isCurrentHouseDefautId(lstHomeFurniture[i].DataID))
				{
					canAdd = true;
				}
			}
			else if (this.CanAddInList(lstHomeFurniture[i].DataID, isOnlyOwn))
			{
				canAdd = true;
			}
			if (canAdd)
			{
				result.Add(lstHomeFurniture[i]);
			}
		}
		return result;
	}

	private bool isCurrentHouseDefautId(uint tid)
	{
		List<uint> furnitureDefautIds = this.GetFurnitureDefautIds();
		for (int i = 0; i < furnitureDefautIds.Count; i++)
		{
			if (furnitureDefautIds[i] == tid)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Collects the seven default structural tids of the current indoor config, or returns an empty
	/// list when the config is missing.
	/// </summary>
	private List<uint> GetFurnitureDefautIds()
	{
		List<uint> defaultIds = new List<uint>();
		DATA_TYPE dataType;
		DataMan dataMan = UEGlobal.GetDataMan();
		if (dataMan != null)
		{
			INDOOR_CONFIG indoorConfig = dataMan.GetData(this.CurrentHouseTid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as INDOOR_CONFIG;
			if (indoorConfig != null)
			{
				defaultIds.Add((uint)indoorConfig.default_ceiling_tid);
				defaultIds.Add((uint)indoorConfig.default_door_tid);
				defaultIds.Add((uint)indoorConfig.default_fireplace_tid);
				defaultIds.Add((uint)indoorConfig.default_floot_tid);
				defaultIds.Add((uint)indoorConfig.default_light_tid);
				defaultIds.Add((uint)indoorConfig.default_wall_tid);
				defaultIds.Add((uint)indoorConfig.default_window_tid);
			}
		}
		return defaultIds;
	}

	/// <summary>
	/// Freestanding types always pass. Structural types pass when the current house accepts them;
	/// otherwise they pass only for owned-only queries where CanUpgradeBase allows the tid. A
	/// missing config or any other type returns false. GetDataMan is not null-checked here.
	/// </summary>
	private bool CanAddInList(uint Tid, bool isOnlyOwn)
	{
		DATA_TYPE dataType;
		FURNITURE_CONFIG furnitureConfig = UEGlobal.GetDataMan().GetData(Tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
		if (furnitureConfig != null)
		{
			UEHomeFurnitureType furnitureType = (UEHomeFurnitureType)furnitureConfig.furniture_type;
			switch (furnitureType)
			{
			case UEHomeFurnitureType.NORMAL:
			case UEHomeFurnitureType.MURAL:
			case UEHomeFurnitureType.CARPET:
			case UEHomeFurnitureType.DROPLIGHT:
			case UEHomeFurnitureType.FIREPLACE:
				return true;
			case UEHomeFurnitureType.WALL:
			case UEHomeFurnitureType.CEILING:
			case UEHomeFurnitureType.FLOOR:
			case UEHomeFurnitureType.WINDOW:
			case UEHomeFurnitureType.DOOR:
				if (UEGlobal.GetHomeCellMan() != null && !UEGlobal.GetHomeCellMan().CanPutFurnitureInCurrentHouse(Tid))
				{
					if (isOnlyOwn)
					{
						UEHomeFunitureUpgradeMan homeFunitureUpgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
						if (homeFunitureUpgradeMan != null && homeFunitureUpgradeMan.CanUpgradeBase(Tid))
						{
							return true;
						}
						return false;
					}
					return false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns [total, in use (statu 1), other] for Tid. Example: three entries with statu 1, 0, 0
	/// give [3, 1, 2]. Tid is widened through ulong so the comparison with the long tid field never
	/// goes negative.
	/// </summary>
	public int[] GetFurnitureNumByTid(uint Tid)
	{
		int[] counts = new int[3];
		for (int i = 0; i < this.Furnitures.Count; i++)
		{
			if (this.Furnitures[i].tid == (long)((ulong)Tid))
			{
				counts[0]++;
				if (this.Furnitures[i].statu == 1)
				{
					counts[1]++;
				}
				else
				{
					counts[2]++;
				}
			}
		}
		return counts;
	}

	/// <summary>
	/// Returns the index of the first entry of Tid whose statu is exactly 0, or -1 when there is
	/// none.
	/// </summary>
	public int GetFirstUnusedFurniture(uint Tid)
	{
		for (int i = 0; i < this.Furnitures.Count; i++)
		{
			if (this.Furnitures[i].tid == (long)((ulong)Tid) && this.Furnitures[i].statu == 0)
			{
				return this.Furnitures[i].index;
			}
		}
		return -1;
	}

	public bool IsInHomeInstance()
	{
		UEWorld curWorld = UEGlobal.GetCurWorld();
		return curWorld != null && this.IsHomeInstance(UEGlobal.GetCurWorld().InstanceID);
	}

	/// <summary>
	/// Returns false whenever there is no current world, even if instanceId is in the configured
	/// list.
	/// </summary>
	public bool IsHomeInstance(int instanceId)
	{
		UEClientSpecialConf clientSpecialConf = UEGlobal.GetClientSpecialConf();
		if (UEGlobal.GetCurWorld() != null && clientSpecialConf != null && clientSpecialConf.houseInstanceIds != null)
		{
			for (int i = 0; i < clientSpecialConf.houseInstanceIds.Length; i++)
			{
				if (instanceId == clientSpecialConf.houseInstanceIds[i])
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The list holds furniture object ids, which are looked up in the scene, not config tids. Ids
	/// with no scene object are skipped, and the three cost buckets are summed across the objects'
	/// TIDs.
	/// </summary>
	public void GetFurnitureListCost(List<int> furnitureTids, out int OnlyHomeCoin, out int OnlyCash, out int HomeCoinFirst)
	{
		OnlyHomeCoin = 0;
		OnlyCash = 0;
		HomeCoinFirst = 0;
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		if (furnitureTids != null && furnitureMan != null)
		{
			int homeCoin = 0;
			int cash = 0;
			int homeCoinFirst = 0;
			for (int i = 0; i < furnitureTids.Count; i++)
			{
				UEHomeFurnitureObjBase furnitureObj = furnitureMan.GetFurnitureObj(furnitureTids[i]);
				if (furnitureObj != null)
				{
					this.GetFurnitureCost(furnitureObj.TID, out homeCoin, out cash, out homeCoinFirst);
					OnlyHomeCoin += homeCoin;
					OnlyCash += cash;
					HomeCoinFirst += homeCoinFirst;
				}
			}
		}
	}

	/// <summary>
	/// buy_type 0 is priced in OnlyHomeCoin, 1 in OnlyCash and 2 in HomeCoinFirst. Any other
	/// buy_type, including the compose type 3, costs zero here.
	/// </summary>
	public void GetFurnitureCost(uint furnitureTid, out int OnlyHomeCoin, out int OnlyCash, out int HomeCoinFirst)
	{
		OnlyHomeCoin = 0;
		OnlyCash = 0;
		HomeCoinFirst = 0;
		DATA_TYPE dataType;
		DataMan dataMan = UEGlobal.GetDataMan();
		if (dataMan != null)
		{
			FURNITURE_CONFIG furnitureConfig = dataMan.GetData(furnitureTid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
			if (furnitureConfig != null)
			{
				if (furnitureConfig.buy_type == 0)
				{
					OnlyHomeCoin = furnitureConfig.price;
				}
				else if (furnitureConfig.buy_type == 1)
				{
					OnlyCash = furnitureConfig.price;
				}
				else if (furnitureConfig.buy_type == 2)
				{
					HomeCoinFirst = furnitureConfig.price;
				}
			}
		}
	}

	/// <summary>
	/// The balance is the count of item 2523. If it covers OnlyHomeCoin plus HomeCoinFirst, only
	/// OnlyCash is checked against cash. If it covers just OnlyHomeCoin, the uncovered part of
	/// HomeCoinFirst moves to cash. Example: balance 150, OnlyHomeCoin 100, HomeCoinFirst 80 and
	/// OnlyCash 20 give cash needed 20 + 80 - 50 = 50. A missing manager or house XML returns false
	/// without any notice.
	/// </summary>
	public bool IsCoinEnough(int OnlyHomeCoin, int OnlyCash, int HomeCoinFirst, bool notify = false)
	{
		UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (homeCellMan == null || furnitureMan == null || this.GetCurrentHouseXML() == null || hostTreasure == null)
		{
			return false;
		}
		int homeCoinNum = 0;
		if (UEGlobal.GetHostPackSet() != null)
		{
			homeCoinNum = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
		}
		long cashResult = 0L;
		if (homeCoinNum >= OnlyHomeCoin + HomeCoinFirst)
		{
			return hostTreasure.CheckCash(OnlyCash, ref cashResult, false, notify);
		}
		if (homeCoinNum >= OnlyHomeCoin)
		{
			return hostTreasure.CheckCash(OnlyCash + HomeCoinFirst - (homeCoinNum - OnlyHomeCoin), ref cashResult, false, notify);
		}
		if (notify)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_BUY_ERR_COIN"), DlgTipMan.MessageType.ERROR, false);
		}
		return false;
	}

	public bool isFurnitureLstCanbuy(List<int> furnitureTids, bool notify = false)
	{
		int onlyHomeCoin = 0;
		int onlyCash = 0;
		int homeCoinFirst = 0;
		this.GetFurnitureListCost(furnitureTids, out onlyHomeCoin, out onlyCash, out homeCoinFirst);
		return this.IsCoinEnough(onlyHomeCoin, onlyCash, homeCoinFirst, notify);
	}

	public bool isFurnitureCanBuy(uint furnitureTid, bool notify = false)
	{
		int onlyHomeCoin = 0;
		int onlyCash = 0;
		int homeCoinFirst = 0;
		this.GetFurnitureCost(furnitureTid, out onlyHomeCoin, out onlyCash, out homeCoinFirst);
		return this.IsCoinEnough(onlyHomeCoin, onlyCash, homeCoinFirst, notify);
	}

	/// <summary>
	/// Checks run in order: house type bit, single-fixed already owned, and then the buy_type 3
	/// recipe. Only the first and last show a specific notice; the owned case fails silently.
	/// Anything else that fails falls through to the generic item notice.
	/// </summary>
	public bool isFurnitureCanCompose(uint furnitureTid, bool notify = false)
	{
		UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (homeCellMan == null || furnitureMan == null || this.GetCurrentHouseXML() == null || hostTreasure == null)
		{
			return false;
		}
		DATA_TYPE dataType;
		DataMan dataMan = UEGlobal.GetDataMan();
		if (dataMan != null)
		{
			FURNITURE_CONFIG furnitureConfig = dataMan.GetData(furnitureTid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
			if (furnitureConfig != null)
			{
				// Example: a HIGH_QUALITY house has mask 4, and a furniture home_type of 3 has
				// bits 1 and 2, so 4 & 3 = 0 and the furniture is forbidden. An unknown house type
				// gives mask 0, which forbids everything.
				if (((long)((ulong)this.GetCurrentHouseTypeMask()) & furnitureConfig.home_type) <= 0L)
				{
					if (notify)
					{
						UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_COMPOSE_FORBID_HOUSE"), DlgTipMan.MessageType.ERROR, false);
					}
					return false;
				}
				if (UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)furnitureConfig.furniture_type) == FurnitureLogicType.SingleFixed && this.GetFurnitureNumByTid(furnitureTid)[0] > 0)
				{
					return false;
				}
				if (furnitureConfig.buy_type == 3 && furnitureConfig.mixture != null)
				{
					int homeCoinNum = 0;
					if (UEGlobal.GetHostPackSet() != null)
					{
						homeCoinNum = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
						// The recipe needs item 2523 of at least mixture_price, host livability of
						// at least need_livable, and pack counts of at least mixture_number[i] for
						// each positive mixture id.
						if (homeCoinNum >= furnitureConfig.mixture_price && this.GetHostHomeLivable() >= furnitureConfig.need_livable)
						{
							for (int i = 0; i < furnitureConfig.mixture.Length; i++)
							{
								if (furnitureConfig.mixture[i] > 0)
								{
									int itemNum = UEGlobal.GetHostPackSet().GetItemNum((uint)furnitureConfig.mixture[i], true);
									if (itemNum < furnitureConfig.mixture_number[i])
									{
										if (notify)
										{
											UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_BUY_ERR_ITEM"), DlgTipMan.MessageType.ERROR, false);
										}
										return false;
									}
								}
							}
							return true;
						}
					}
				}
			}
		}
		if (notify)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_BUY_ERR_ITEM"), DlgTipMan.MessageType.ERROR, false);
		}
		return false;
	}

	public uint GetCurrentHouseTypeMask()
	{
		if (this.GetCurrentHouseXML() != null)
		{
			UEHouseType mask = (UEHouseType)this.GetCurrentHouseXML().type;
			return this.GetHouseTypeMask(mask);
		}
		return 0u;
	}

	/// <summary>
	/// One bit per quality tier, so the mask can be ANDed with a furniture's home_type bit field.
	/// Unlisted types return 0.
	/// </summary>
	public uint GetHouseTypeMask(UEHouseType mask)
	{
		switch (mask)
		{
		case UEHouseType.HOUSE_NORMAL_QUALITY:
			return 1u;
		case UEHouseType.HOUSE_MEDIUM_QUALITY:
			return 2u;
		case UEHouseType.HOUSE_HIGH_QUALITY:
			return 4u;
		case UEHouseType.HOUSE_VERY_HIGH_QUALITY:
			return 8u;
		}
		return 0u;
	}

	/// <summary>
	/// Returns early without any reset if a manager or the host FSM is missing. The home-instance
	/// check comes before the counters, so leaving the instance clears the state on the very next
	/// tick.
	/// </summary>
	public void Tick(uint delTime)
	{
		UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		UEMaidObjMan maidObjMan = UEGlobal.GetMaidObjMan();
		UEHomeMaidMan homeMaidMan = UEGlobal.GetHomeMaidMan();
		if (homeCellMan == null || furnitureMan == null || maidObjMan == null || homeMaidMan == null)
		{
			return;
		}
		if (UEGlobal.GetHostPlayer() == null || UEGlobal.GetHostPlayer().FSM == null)
		{
			return;
		}
		// Leaving the instance wipes the loading flags, staged lists, furniture data, unlocked
		// maids and cell map, and rewinds the welcome counter, so the next entry starts the load
		// wait again.
		if (!this.IsInHomeInstance())
		{
			this.isFurnitureAllInit = false;
			this.isMaidInit = false;
			this.beginWelcom = false;
			this.closeLoading = false;
			this.normalAddLst.Clear();
			this.raiseTypeLst.Clear();
			this.Furnitures.Clear();
			if (homeMaidMan.unlockMaid != null)
			{
				homeMaidMan.unlockMaid.Clear();
			}
			if (homeCellMan.homeCellsZX != null)
			{
				homeCellMan.homeCellsZX.Clear();
			}
			this.mWelcomDelayCount.Reset(false);
			UEGlobal.GetUIMan().HideDialog<DlgHomeBoardPush>();
			return;
		}
		// While inside a home instance the board push dialog is requested on every tick, and the
		// remaining work runs once per mCount period.
		UEGlobal.GetUIMan().OpenDialog<DlgHomeBoardPush>(false);
		if (this.mCount != null && this.mCount.IncCounter(delTime))
		{
			bool showDecorationPush = false;
			// The decoration push is shown only to the house owner, and only while the host is not
			// in the furniture interaction state.
			if (UEGlobal.GetHostPlayerID() == this.CurrentHouseOwnerId)
			{
				UEHostStateFunritureInteraction interactionState = UEGlobal.GetHostPlayer().FSM.GetCurStateAs_FunritureInteraction();
				if (interactionState == null)
				{
					showDecorationPush = true;
				}
			}
			if (showDecorationPush)
			{
				UEGlobal.GetUIMan().OpenDialog<DlgHomeDecorationPush>(false);
			}
			else
			{
				UEGlobal.GetUIMan().CloseDialog<DlgHomeDecorationPush>();
			}
			if (!this.isFurnitureAllInit || !this.isMaidInit)
			{
				// The furniture flag latches the first time all entities report ready, and at that
				// moment the queued interactions are replayed in arrival order and then discarded.
				if (!this.isFurnitureAllInit && furnitureMan.IsAllFurnitureEntityInit())
				{
					this.isFurnitureAllInit = true;
					for (int i = 0; i < this.OnInitInteractionList.Count; i++)
					{
						if (this.OnInitInteractionList[i] != null)
						{
							this.StarInteraction(this.OnInitInteractionList[i].furniture_index, this.OnInitInteractionList[i].interaction_index, this.OnInitInteractionList[i].roleId, this.OnInitInteractionList[i].isEnter);
						}
					}
					this.OnInitInteractionList.Clear();
				}
				if (!this.isMaidInit && maidObjMan.IsAllMaidEntityInit())
				{
					this.isMaidInit = true;
				}
				// Once both latches are set, loading ends: the welcome timer is armed, the host
				// position is reset and the loading dialog closes. The both-unset branch is never
				// re-entered.
				if (this.isFurnitureAllInit && this.isMaidInit)
				{
					this.beginWelcom = true;
					this.closeLoading = true;
					UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
					if (hostPlayer != null)
					{
						hostPlayer.ResetPos();
					}
					UEGlobal.GetUIMan().CloseDialog<DlgLoading>();
				}
				// Until both are ready, each pass reopens the loading dialog and, if it is
				// showing, schedules a close one second out.
				if (!this.closeLoading)
				{
					DlgLoading dialog = UEGlobal.GetUIMan().OpenDialog<DlgLoading>(false);
					if (dialog != null && dialog.IsShow())
					{
						dialog.DelayClose(1f);
					}
				}
			}
			UEHomeFurnitureSingleFixed dropLight = furnitureMan.GetSingleFixedFurnitureByType(UEHomeFurnitureType.DROPLIGHT);
			if (dropLight != null)
			{
				// The drop light stays visible unless the home camera controller is active, in
				// which case it shows only while it is the furniture selected for UI.
				bool visible = true;
				if (UEGlobal.GetCamCtrlMan() != null && UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome() != null)
				{
					if (dropLight.MID == homeCellMan.CurrrentSelectForUI)
					{
						visible = true;
					}
					else
					{
						visible = false;
					}
				}
				dropLight.Visible = visible;
			}
			this.mCount.Reset(false);
		}
		// Fires AllMaidWelcom once after a full welcome-counter period, then disarms until the
		// next load.
		if (this.beginWelcom && this.mWelcomDelayCount != null)
		{
			if (this.mWelcomDelayCount.IncCounter(delTime))
			{
				maidObjMan.AllMaidWelcom();
				this.beginWelcom = false;
				this.mWelcomDelayCount.Reset(false);
			}
		}
	}

	/// <summary>
	/// Marks a bid as in progress (state 1), which IsHostTryingToBiddingAnyHouse reads back.
	/// </summary>
	public void SetOnBidHouseInfo(int worldid, int tid, int house_id)
	{
		if (this.onBid_houseinfo != null)
		{
			this.onBid_houseinfo.world_id = worldid;
			this.onBid_houseinfo.tid = tid;
			this.onBid_houseinfo.house_id = house_id;
			this.onBid_houseinfo.house_state = 1;
		}
	}

	public void ClearOnBidHouseInfo()
	{
		if (this.onBid_houseinfo != null)
		{
			this.onBid_houseinfo.tid = -1;
			this.onBid_houseinfo.world_id = -1;
			this.onBid_houseinfo.house_id = -100;
			this.onBid_houseinfo.house_state = -1;
		}
	}

	public UEHomeLandMan.HostHouseInfo GetOnBidHouseInfo()
	{
		return this.onBid_houseinfo;
	}

	public bool IsHostTryingToBiddingAnyHouse()
	{
		return this.onBid_houseinfo != null && this.onBid_houseinfo.house_state == 1;
	}

	/// <summary>
	/// Ignores a null cmd. Otherwise it copies every field into the existing record rather than
	/// replacing it.
	/// </summary>
	public void SyncHostHomeInfo(UEGSS2CHostHomeInfoSync cmd)
	{
		if (cmd != null && this.hostHouseInfo != null)
		{
			this.hostHouseInfo.house_id = cmd.house_id;
			this.hostHouseInfo.world_id = cmd.world_id;
			this.hostHouseInfo.tid = cmd.tid;
			this.hostHouseInfo.time = cmd.time;
			this.hostHouseInfo.house_state = cmd.state;
			this.hostHouseInfo.livability = cmd.livability;
			this.hostHouseInfo.maintainstate = cmd.maintainstate;
			this.hostHouseInfo.house_tid = cmd.house_tid;
			this.hostHouseInfo.ishavemaid = cmd.ishavemaid;
			this.hostHouseInfo.is_have_gift = cmd.is_have_gift;
			this.hostHouseInfo.comfortLevel = cmd.comfortLevel;
		}
	}

	public UEHomeLandMan.HostHouseInfo GetHostHomeInfo()
	{
		return this.hostHouseInfo;
	}

	/// <summary>
	/// A landmark tid of 0 means there is no gift, whatever is_have_gift says.
	/// </summary>
	public bool IsHostHaveGift()
	{
		if (this.hostHouseInfo == null)
		{
			return false;
		}
		if (this.hostHouseInfo.tid == 0)
		{
			return false;
		}
		return this.hostHouseInfo.is_have_gift;
	}

	/// <summary>
	/// comfortLevel indexes mconfig directly. Example: with three entries, level 2 returns
	/// mconfig[2], while level 3 or -1 returns null.
	/// </summary>
	public HOME_COMFORT_CONFIG.ComfortConfig GetComfortInfo()
	{
		if (this.hostHouseInfo == null)
		{
			return null;
		}
		if (this.hostHouseInfo.tid == 0)
		{
			return null;
		}
		HOME_COMFORT_CONFIG homeComfortConfig = UEDataUtil.GetHomeComfortConfig();
		if (homeComfortConfig == null)
		{
			return null;
		}
		if (this.hostHouseInfo.comfortLevel >= 0 && this.hostHouseInfo.comfortLevel < homeComfortConfig.mconfig.Length)
		{
			return homeComfortConfig.mconfig[this.hostHouseInfo.comfortLevel];
		}
		return null;
	}

	/// <summary>
	/// True only when the landmark tid resolves to a HOME_CONFIG.
	/// </summary>
	public bool IsHostHaveLandMark()
	{
		if (this.hostHouseInfo == null)
		{
			return false;
		}
		if (this.hostHouseInfo.tid == 0)
		{
			return false;
		}
		DATA_TYPE dataType;
		HOME_CONFIG homeConfig = UEGlobal.GetDataMan().GetData((uint)this.hostHouseInfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;
		return homeConfig != null;
	}

	/// <summary>
	/// Returns -100 as the none value when there is no record, house_tid is 0, or the indoor config
	/// is missing.
	/// </summary>
	public int GetHostInDoorType()
	{
		if (this.hostHouseInfo == null)
		{
			return -100;
		}
		if (this.hostHouseInfo.house_tid == 0)
		{
			return -100;
		}
		DATA_TYPE dataType;
		INDOOR_CONFIG indoorConfig = UEGlobal.GetDataMan().GetData((uint)this.hostHouseInfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as INDOOR_CONFIG;
		if (indoorConfig != null)
		{
			return indoorConfig.home_type;
		}
		return -100;
	}

	public INDOOR_CONFIG GetHostInDoorTemplate()
	{
		if (this.hostHouseInfo == null)
		{
			return null;
		}
		if (this.hostHouseInfo.house_tid == 0)
		{
			return null;
		}
		DATA_TYPE dataType;
		INDOOR_CONFIG indoorConfig = UEGlobal.GetDataMan().GetData((uint)this.hostHouseInfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as INDOOR_CONFIG;
		return indoorConfig;
	}

	public HOME_CONFIG GetHostLandMarkTemplate()
	{
		if (this.hostHouseInfo == null)
		{
			return null;
		}
		if (this.hostHouseInfo.tid == 0)
		{
			return null;
		}
		DATA_TYPE dataType;
		HOME_CONFIG homeConfig = UEGlobal.GetDataMan().GetData((uint)this.hostHouseInfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;
		return homeConfig;
	}

	/// <summary>
	/// True only when house_tid resolves to an INDOOR_CONFIG.
	/// </summary>
	public bool IsHostHaveHome()
	{
		if (this.hostHouseInfo == null)
		{
			return false;
		}
		if (this.hostHouseInfo.house_tid == 0)
		{
			return false;
		}
		DATA_TYPE dataType;
		INDOOR_CONFIG indoorConfig = UEGlobal.GetDataMan().GetData((uint)this.hostHouseInfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as INDOOR_CONFIG;
		return indoorConfig != null;
	}

	/// <summary>
	/// Casts the raw house_state, so values such as the -1 from Init pass through unchanged.
	/// </summary>
	public UEHostHomeState GetHostHomeState()
	{
		if (this.hostHouseInfo == null)
		{
			return UEHostHomeState.HOME_PLAYER_UNKNOW;
		}
		return (UEHostHomeState)this.hostHouseInfo.house_state;
	}

	/// <summary>
	/// Checks run in order: an existing bid (always notified, ignoring isShowNotify), maintainstate
	/// 1 or 2, a missing indoor config, and finally the landmark bit. Example: landmarktype 3 gives
	/// bit 8; a landmark_mask of 10 includes it and returns true, while a mask of 5 does not and
	/// shows the not-supported notice.
	/// </summary>
	public bool CanHostBidHouse(int landmarktype, bool isShowNotify = true)
	{
		if (this.hostHouseInfo == null)
		{
			return false;
		}
		DataMan dataMan = UEGlobal.GetDataMan();
		if (dataMan == null)
		{
			return false;
		}
		DATA_TYPE dataType;
		INDOOR_CONFIG indoorConfig = dataMan.GetData((uint)this.hostHouseInfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as INDOOR_CONFIG;
		HOME_CONFIG homeConfig = dataMan.GetData((uint)this.hostHouseInfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;
		if (this.hostHouseInfo.house_state == 1)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HOME_AUCTION_OVERLAY"), DlgTipMan.MessageType.ERROR, false);
			return false;
		}
		if (this.hostHouseInfo.maintainstate == 1)
		{
			if (isShowNotify)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("HOME_LANDMARK_FREEZE"), DlgTipMan.MessageType.ERROR, false);
			}
			return false;
		}
		if (this.hostHouseInfo.maintainstate == 2)
		{
			if (isShowNotify)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("HOME_LANDMARK_NOACTIVE"), DlgTipMan.MessageType.ERROR, false);
			}
			return false;
		}
		if (indoorConfig != null)
		{
			int landmark_mask = indoorConfig.landmark_mask;
			int landmarkBit = 1 << landmarktype;
			if ((landmarkBit & landmark_mask) != 0)
			{
				return true;
			}
			if (isShowNotify)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("HOME_LANDMARK_NOTSUPPORT"), DlgTipMan.MessageType.ERROR, false);
			}
			return false;
		}
		else
		{
			if (isShowNotify)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("HOME_LANDMARK_NOHOME"), DlgTipMan.MessageType.ERROR, false);
			}
			return false;
		}
	}

	/// <summary>
	/// Lighter check: it rejects only maintainstate 1 and a missing indoor config. It does not
	/// check house_state, maintainstate 2 or the landmark mask.
	/// </summary>
	public bool CanHostBidHouse(bool isShowNotify = true)
	{
		if (this.hostHouseInfo == null)
		{
			return false;
		}
		DataMan dataMan = UEGlobal.GetDataMan();
		if (dataMan == null)
		{
			return false;
		}
		DATA_TYPE dataType;
		INDOOR_CONFIG indoorConfig = dataMan.GetData((uint)this.hostHouseInfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as INDOOR_CONFIG;
		HOME_CONFIG homeConfig = dataMan.GetData((uint)this.hostHouseInfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;
		if (this.hostHouseInfo.maintainstate == 1)
		{
			if (isShowNotify)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("HOME_LANDMARK_FREEZE"), DlgTipMan.MessageType.ERROR, false);
			}
			return false;
		}
		if (indoorConfig != null)
		{
			return true;
		}
		if (isShowNotify)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HOME_LANDMARK_NOHOME"), DlgTipMan.MessageType.ERROR, false);
		}
		return false;
	}

	/// <summary>
	/// A null command or list leaves the previous ids in place; otherwise the list is replaced in
	/// order.
	/// </summary>
	public void RefreshHomeOpenWorld(GNET.HomeOpenWorldListGet_Re cmd)
	{
		if (cmd == null)
		{
			return;
		}
		if (cmd.open_world_list == null)
		{
			return;
		}
		this.openHomeWorldIds.Clear();
		for (int i = 0; i < cmd.open_world_list.Count; i++)
		{
			this.openHomeWorldIds.Add(cmd.open_world_list[i]);
		}
	}

	public List<int> GetOpenHomeWorldList()
	{
		return this.openHomeWorldIds;
	}

	public bool IsCurrentInHomeMap()
	{
		UEWorld curWorld = UEGlobal.GetCurWorld();
		return curWorld != null && this.IsInHomeMap(UEGlobal.GetCurWorld().InstanceID);
	}

	/// <summary>
	/// Copies the configured home-land instance ids into a new list on each call, then tests
	/// membership.
	/// </summary>
	public bool IsInHomeMap(int instID)
	{
		List<int> homeLandIds = new List<int>();
		UEClientSpecialConf clientSpecialConf = UEGlobal.GetClientSpecialConf();
		if (clientSpecialConf != null && clientSpecialConf.homeLandInstanceIds != null)
		{
			homeLandIds.AddRange(clientSpecialConf.homeLandInstanceIds);
		}
		return homeLandIds.Contains(instID);
	}

	/// <summary>
	/// Finds the first level whose livable_point exceeds the host livability; the return value is
	/// that level's position, and livableInfo is the entry before it. Example: points [0, 100, 300]
	/// and livability 150 return 2 with entry 1. Livability 500 passes every level, so the result
	/// is 3 with entry 2. If every point is 0 and livability is at least 0, it returns -1 and
	/// livableInfo is left unchanged. hostHouseInfo and the data manager are not null-checked here.
	/// </summary>
	public int GetLivabilityLv(ref HOME_LIVABLE_LEVEL_CONFIG.livable_info livableInfo)
	{
		DATA_TYPE dataType;
		HOME_CONFIG homeConfig = UEGlobal.GetDataMan().GetData((uint)this.hostHouseInfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;
		if (homeConfig != null)
		{
			HOME_LIVABLE_LEVEL_CONFIG livableLevelConfig = UEGlobal.GetDataMan().GetData(homeConfig.livable_level_config, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_LIVABLE_LEVEL_CONFIG;
			if (livableLevelConfig != null && livableLevelConfig.need_charge != null && livableLevelConfig.need_charge.Length > 0)
			{
				int lastBiggerLv = -1;
				int lastSmallerLv = -1;
				int infoIndex = 0;
				for (int i = 0; i < livableLevelConfig.need_charge.Length; i++)
				{
					if (this.hostHouseInfo.livability < livableLevelConfig.need_charge[i].livable_point)
					{
						lastBiggerLv = i;
						if (i > 0)
						{
							infoIndex = i - 1;
						}
						livableInfo = livableLevelConfig.need_charge[infoIndex];
						break;
					}
					if (livableLevelConfig.need_charge[i].livable_point > 0)
					{
						lastSmallerLv = i;
					}
				}
				if (lastBiggerLv == -1 && lastSmallerLv != -1)
				{
					lastBiggerLv = lastSmallerLv + 1;
					livableInfo = livableLevelConfig.need_charge[lastSmallerLv];
				}
				return lastBiggerLv;
			}
		}
		return -1;
	}

	public float GetHostHomeLivable()
	{
		if (this.GetHostHomeInfo() != null)
		{
			return this.GetHostHomeInfo().livability;
		}
		return 0f;
	}

	/// <summary>
	/// Static message-box callback that follows the HomeWelfare link only when OK is pressed.
	/// </summary>
	public static void GoToHomeCashWelfarePage(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null, object info3 = null)
	{
		if (btn == DlgMsgBox.MB_BUTTON.OK)
		{
			UEGlobal.GetLinkOperateMan().LinkOperate(UELinkOperateMan.LinkID.HomeWelfare);
		}
	}

	/// <summary>
	/// Preloading happens only inside a home instance, while release runs whenever preload is
	/// false.
	/// </summary>
	public void SetHomeActionAnimation(bool preload)
	{
		BelraVex.UEDLCMan dlcMan = BelraVex.BelraVexRoot.ResMgr.DLCMan;
		if (dlcMan != null && dlcMan.Pretreatment != null)
		{
			if (preload)
			{
				if (this.IsInHomeInstance())
				{
					dlcMan.Pretreatment.PreLoadJiaYuanAnim();
				}
			}
			else
			{
				dlcMan.Pretreatment.ReleaseJiaYuanAnim();
			}
		}
	}

	/// <summary>
	/// Collects mine matters whose config home type is GIFT, keyed by their MID, into a new
	/// dictionary on each call.
	/// </summary>
	public Dictionary<long, UEMatter> GetHomeGiftMatters()
	{
		Dictionary<long, UEMatter> giftMatters = new Dictionary<long, UEMatter>();
		UEMatterMan matterMan = UEGlobal.GetMatterMan();
		if (matterMan != null)
		{
			Dictionary<long, UEMatter> matterDict = matterMan.GetMatterDict();
			if (matterDict != null)
			{
				using (Dictionary<long, UEMatter>.Enumerator enumerator = matterDict.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						UEMatter matter = enumerator.Current.Value;
						if (matter != null && matter.IsMine())
						{
							UEMatterMine mine = matter as UEMatterMine;
							if (mine != null)
							{
								if (mine.MineConf.home_type == (uint)UEMatterMine.MINE_HOME_TYPE.GIFT)
								{
									giftMatters.Add(mine.MID, mine);
								}
							}
						}
					}
				}
			}
		}
		return giftMatters;
	}

	public void ResetAllHomeGiftHigh()
	{
		Dictionary<long, UEMatter> homeGiftMatters = this.GetHomeGiftMatters();
		if (homeGiftMatters != null)
		{
			using (Dictionary<long, UEMatter>.Enumerator enumerator = homeGiftMatters.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					UEMatter matter = enumerator.Current.Value;
					if (matter != null && matter.IsMine())
					{
						UEMatterMine mine = matter as UEMatterMine;
						if (mine != null)
						{
							if (mine.MineConf.home_type == (uint)UEMatterMine.MINE_HOME_TYPE.GIFT)
							{
								this.ResetHomeGiftHigh(mine);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps x and z and replaces y with the gift height that the cell manager reports at the
	/// mine's current position.
	/// </summary>
	public void ResetHomeGiftHigh(UEMatterMine mine)
	{
		if (mine != null && mine.MineConf != null)
		{
			if (mine.MineConf.home_type == (uint)UEMatterMine.MINE_HOME_TYPE.GIFT)
			{
				UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
				if (homeCellMan != null)
				{
					float homeGiftHighByPos = homeCellMan.GetHomeGiftHighByPos(mine.GetPos());
					Vector3 pos = new Vector3(mine.GetPos().x, homeGiftHighByPos, mine.GetPos().z);
					mine.SetPos(pos);
				}
			}
		}
	}

	/// <summary>
	/// Returns the host or guest gift array for the tier. An unknown tier or a missing config
	/// returns null.
	/// </summary>
	public HOME_VISIT_CONFIG.GiftBag.Gift[] GetHomeGiftBagByType(HOME_VISIT_CONFIG.GIFT_BAG_TYPE type, bool isHost)
	{
		HOME_VISIT_CONFIG homeVistConfig = UEDataUtil.GetHomeVistConfig();
		if (homeVistConfig != null)
		{
			switch (type)
			{
			case HOME_VISIT_CONFIG.GIFT_BAG_TYPE.High:
				if (isHost)
				{
					return homeVistConfig.high_giftbag.host_gifts;
				}
				return homeVistConfig.high_giftbag.guest_gifts;
			case HOME_VISIT_CONFIG.GIFT_BAG_TYPE.Middle:
				if (isHost)
				{
					return homeVistConfig.middle_giftbag.host_gifts;
				}
				return homeVistConfig.middle_giftbag.guest_gifts;
			case HOME_VISIT_CONFIG.GIFT_BAG_TYPE.Low:
				if (isHost)
				{
					return homeVistConfig.low_giftbag.host_gifts;
				}
				return homeVistConfig.low_giftbag.guest_gifts;
			}
		}
		return null;
	}

	/// <summary>
	/// Lists the item tids whose tid and count are both positive. Counts are dropped and duplicate
	/// tids are kept.
	/// </summary>
	public List<uint> GetHomeGiftBagItemByType(HOME_VISIT_CONFIG.GIFT_BAG_TYPE type, bool isHost)
	{
		List<uint> itemTids = new List<uint>();
		HOME_VISIT_CONFIG.GiftBag.Gift[] homeGiftBagByType = this.GetHomeGiftBagByType(type, isHost);
		if (homeGiftBagByType != null)
		{
			for (int i = 0; i < homeGiftBagByType.Length; i++)
			{
				if (homeGiftBagByType[i] != null)
				{
					if (homeGiftBagByType[i].tid > 0u)
					{
						if (homeGiftBagByType[i].count > 0u)
						{
							itemTids.Add(homeGiftBagByType[i].tid);
						}
					}
				}
			}
		}
		return itemTids;
	}
}
