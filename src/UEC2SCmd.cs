/*
 * Builds client-to-server game commands and sends them on the current session, with a fallback
 * queue. Every public method fills one command object and passes it to SendCmd. SendCmd sends at
 * once when a session exists and accepts the data; otherwise it appends the command to the static
 * CmdCache. CmdCache.Tick is driven with elapsed milliseconds, retries the queued commands in
 * order, and drops any that waited longer than CMD_KEEP_TIME. Auction and mail operations each
 * share one command type and carry their own little-endian byte payload.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GNET;
using GNET.Common;
using UEGCMD;

/// <summary>
/// Client-to-server game commands: each call fills the matching UEGSC2S* command and sends it
/// through the session as game data (LineData).
/// </summary>
public class UEC2SCmd
{
	/// <summary>
	/// Commands that could not be sent (no game session yet, link being restored) wait here and are
	/// sent again on the session tick, each for at most CMD_KEEP_TIME ms.
	/// </summary>
	public class CmdCache
	{
		/// <summary>
		/// Set to 5000 ms; with 100 ms ticks, an item that never goes out is dropped on the 51st
		/// tick, when its waitTime reaches 5100.
		/// </summary>
		private const uint CMD_KEEP_TIME = 5000;

		private class CacheItem
		{
			public UEGSCmd cmd;
			public uint waitTime;
		}

		/// <summary>
		/// First in, first out: index 0 holds the oldest command and is the only one Tick tries to
		/// send.
		/// </summary>
		private List<CacheItem> mCmds = new List<CacheItem>();

		public void AddCmd(UEGSCmd cmd)
		{
			CacheItem item = new CacheItem();
			item.cmd = cmd;
			// waitTime counts only the ticks after the command was queued, so a command queued
			// just before a tick starts that tick at 0.
			item.waitTime = 0;
			mCmds.Add(item);
		}

		public void Tick(uint reldeltime)
		{
			// With nothing queued there is nothing to age or send, and the session lookup is
			// skipped.
			if (mCmds.Count == 0)
			{
				return;
			}
			UESession session = UEGlobal.GetSession();
			// Checked once per tick; when false, the loop below only ages the head item and drops
			// it once it is too old.
			bool canSend = session != null && session.IsSessionGameState();
			// Sent in the order they were cached; a send that fails keeps the rest waiting.
			while (mCmds.Count > 0)
			{
				CacheItem item = mCmds[0];
				// The head is aged inside the loop so that an expired head is dropped and the next
				// item becomes the head in the same tick; each item still gains reldeltime only
				// once per tick.
				item.waitTime += reldeltime;
				if (item.waitTime > CMD_KEEP_TIME)
				{
					mCmds.RemoveAt(0);
					continue;
				}
				// A failed send stops the loop, so later commands never go out ahead of the head.
				if (!canSend || !session.SendGameData(item.cmd))
				{
					break;
				}
				mCmds.RemoveAt(0);
			}
			// Starts at 1 because the item left at index 0 was already aged in the loop; items
			// behind an unsent head are checked for expiry only when they reach the head.
			for (int i = 1; i < mCmds.Count; i++)
			{
				mCmds[i].waitTime += reldeltime;
			}
		}

		public void RemoveAllCmds()
		{
			// Drops every waiting command without sending it.
			mCmds.Clear();
		}
	}

	// auction sub-commands carried by UEGSC2SAuctionOP
	private const uint AUCTION_OP_OPEN = 1;
	/// <summary>
	/// Sub-command ids for SendAuctionOP, each with its own payload layout.
	/// </summary>
	private const uint AUCTION_OP_REOPEN = 2;
	private const uint AUCTION_OP_PUT_BAG = 3;

	// mail sub-commands carried by UEGSC2SMailOP: [u16 mail id]
	private const uint MAIL_OP_READ = 1;
	private const uint MAIL_OP_GET_ATTACH = 2;

	/// <summary>
	/// One queue shared by every command sent from this class.
	/// </summary>
	private static CmdCache s_CmdCache = new CmdCache();

	public static CmdCache GetCmdCache()
	{
		return s_CmdCache;
	}

	// Sends now if the session can; otherwise the command waits in the cache.
	private static bool SendCmd(UEGSCmd cmd)
	{
		UESession session = UEGlobal.GetSession();
		// Returns true only when the session takes the data now; a command that Tick sends later
		// does not change this result.
		if (session != null && session.SendGameData(cmd))
		{
			return true;
		}
		// The command object itself is queued, so a caller that changes it after this call changes
		// what Tick will send.
		s_CmdCache.AddCmd(cmd);
		return false;
	}

	#region 目标与移动
	/// <summary>
	/// The only command here that returns SendCmd's result, so a caller can tell an immediate send
	/// from a queued one.
	/// </summary>
	public static bool CmdSelectTarget(long id)
	{
		UEGSC2SSelectTarget cmd = new UEGSC2SSelectTarget();
		cmd.id = id;
		return SendCmd(cmd);
	}

	public static void CmdUnselect()
	{
		// Commands without fields go out as fresh empty objects.
		SendCmd(new UEGSC2SUnselect());
	}

	public static void CmdPathMoveCheckPoint(int index)
	{
		UEGSC2SPathMoveCheckPoint cmd = new UEGSC2SPathMoveCheckPoint();
		cmd.index = index;
		SendCmd(cmd);
	}

	public static void CmdPathMoveSegEnd(uint pathTid, int index)
	{
		UEGSC2SPathMoveSegEnd cmd = new UEGSC2SPathMoveSegEnd();
		cmd.path_tid = pathTid;
		cmd.index = index;
		SendCmd(cmd);
	}

	public static void UEGSC2STransport(int worldId, int posId)
	{
		// global:: is needed because, inside this class, the bare name UEGSC2STransport refers to
		// this method and not to the command type; the same holds for the resurrect, task-notify
		// and reinforce commands.
		global::UEGSC2STransport cmd = new global::UEGSC2STransport();
		cmd.world_id = worldId;
		cmd.pos_id = posId;
		SendCmd(cmd);
	}

	public static void CmdGatherMatter(long mid, uint taskID, uint taskID2)
	{
		UEGSC2SGatherMatter cmd = new UEGSC2SGatherMatter();
		cmd.mid = mid;
		cmd.task_id = taskID;
		cmd.task_id2 = taskID2;
		SendCmd(cmd);
	}

	public static void UEGSC2SRessurect(int type)
	{
		global::UEGSC2SRessurect cmd = new global::UEGSC2SRessurect();
		cmd.type = type;
		SendCmd(cmd);
	}

	public static void UIOpenEventNotify(UIManager.UIGestureType type, int id, Vector2 touchPos)
	{
		UEGSC2SUIOpenEventNotify cmd = new UEGSC2SUIOpenEventNotify();
		// The gesture enum goes out as its int value.
		cmd.event_type = (int)type;
		cmd.event_id = id;
		cmd.touch_pos_x = touchPos.x;
		cmd.touch_pos_y = touchPos.y;
		SendCmd(cmd);
	}
	#endregion

	#region 玩家信息
	public static void CmdGetAllData(bool pack, bool equip, bool task)
	{
		UEGSC2SGetAllData cmd = new UEGSC2SGetAllData();
		// Each flag goes out as a byte, 1 or 0.
		cmd.get_pack = (byte)(pack ? 1 : 0);
		cmd.get_equip = (byte)(equip ? 1 : 0);
		cmd.get_task = (byte)(task ? 1 : 0);
		SendCmd(cmd);
	}

	public static void CmdGetElsePlayerEquip(List<long> ids)
	{
		// A null or empty list sends nothing and is not queued.
		if (ids == null || ids.Count == 0)
		{
			return;
		}
		UEGSC2SGetElsePlayerEquip cmd = new UEGSC2SGetElsePlayerEquip();
		// The count is narrowed to short, and the array copy is taken now, so later changes to ids
		// are not sent.
		cmd.count = (short)ids.Count;
		cmd.ids = ids.ToArray();
		SendCmd(cmd);
	}

	public static void CmdPlayerEquipDetail(long id)
	{
		UEGSC2SPlayerEquipDetail cmd = new UEGSC2SPlayerEquipDetail();
		cmd.id = id;
		SendCmd(cmd);
	}

	public static void CmdSetPvPModel(sbyte model)
	{
		UEGSC2SSetPVPModel cmd = new UEGSC2SSetPVPModel();
		cmd.pvpMask = model;
		SendCmd(cmd);
	}

	public static void CmdClearPKValue()
	{
		SendCmd(new UEGSC2SResetPKValue());
	}

	public static void CmdClearFatigue()
	{
		SendCmd(new UEGSC2SClearFatigue());
	}

	public static void GainCompensateExp(byte type)
	{
		UEGSC2SGainCompensateExp cmd = new UEGSC2SGainCompensateExp();
		cmd.type = type;
		SendCmd(cmd);
	}

	public static void CmdCureFriendPlayer(long id)
	{
		UEGSC2SCureFriendPlayer cmd = new UEGSC2SCureFriendPlayer();
		cmd.id = id;
		SendCmd(cmd);
	}

	public static void CmdBindPlayerInvite(long who)
	{
		UEGSC2SBindPlayerInvite cmd = new UEGSC2SBindPlayerInvite();
		cmd.who = who;
		SendCmd(cmd);
	}

	public static void CmdBindPlayerInviteReply(long inviter, int param)
	{
		UEGSC2SBindPlayerInviteReply cmd = new UEGSC2SBindPlayerInviteReply();
		cmd.inviter = inviter;
		cmd.param = param;
		SendCmd(cmd);
	}

	public static void CmdBindPlayerCancel()
	{
		SendCmd(new UEGSC2SBindPlayerCancel());
	}

	public static void CmdDuelRequest(long target)
	{
		UEGSC2SDuelRequest cmd = new UEGSC2SDuelRequest();
		cmd.target = target;
		SendCmd(cmd);
	}

	public static void CmdDuelReply(long target, bool agree)
	{
		UEGSC2SDuelReply cmd = new UEGSC2SDuelReply();
		cmd.target = target;
		// The reply goes out as 1 for agree and 0 for refuse.
		cmd.reply = agree ? 1 : 0;
		SendCmd(cmd);
	}

	public static void GOTOCouple()
	{
		SendCmd(new UEGSC2SGOTOCouple());
	}

	// The mail body carries the receiver flag, the wedding time (seconds), the owner text and the text.
	public static void SendInvitation(uint recFlag, bool firstSend, int weddingIndex, long mailTime, string ownerInfo, string content)
	{
		// The body starts with recFlag as 4 bytes and mailTime as 8 bytes, both little-endian as
		// BinaryWriter always writes them, followed by ownerInfo and then content in WriteString's
		// layout.
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		bw.Write(recFlag);
		bw.Write(mailTime);
		WriteString(bw, ownerInfo);
		WriteString(bw, content);
		// Flushing before ToArray makes sure every written byte is in the stream.
		bw.Flush();

		UEGSC2SSendInvitation cmd = new UEGSC2SSendInvitation();
		cmd.isFirst = (byte)(firstSend ? 1 : 0);
		// The byte cast keeps the low 8 bits of weddingIndex, so 300 would go out as 44.
		cmd.wedding_index = (byte)weddingIndex;
		cmd.content = ms.ToArray();
		// len always equals the body length; with empty texts the body is 4+8+4+4 = 20 bytes.
		cmd.len = (uint)cmd.content.Length;
		SendCmd(cmd);
	}

	public static void UseGiftCard(byte[] nums)
	{
		UEGSC2SUseGiftCard cmd = new UEGSC2SUseGiftCard();
		cmd.num = nums;
		// A null card number is sent as null with size 0.
		cmd.size = nums != null ? (uint)nums.Length : 0;
		SendCmd(cmd);
	}
	#endregion

	#region 技能
	public static void CmdLearnSkill(int skillID, bool isRune, bool isLeague)
	{
		UEGSC2SLearnSkill cmd = new UEGSC2SLearnSkill();
		cmd.skill_id = skillID;
		// Both flags go out as a byte, 1 or 0.
		cmd.is_rune = (byte)(isRune ? 1 : 0);
		cmd.is_league = (byte)(isLeague ? 1 : 0);
		SendCmd(cmd);
	}

	public static void CmdUnlockSkill(int skillID)
	{
		UEGSC2SUnlockSkill cmd = new UEGSC2SUnlockSkill();
		cmd.skill_id = skillID;
		SendCmd(cmd);
	}

	public static void SkillPerfusion(int op, int skillType)
	{
		UEGSC2SBloodPerfusionOperation cmd = new UEGSC2SBloodPerfusionOperation();
		cmd.op = op;
		cmd.skill_type = skillType;
		SendCmd(cmd);
	}
	#endregion

	#region 副本与任务
	public static void CmdCreateInstance(uint instanceId)
	{
		UEGSC2SCreateInstance cmd = new UEGSC2SCreateInstance();
		cmd.instance_id = instanceId;
		SendCmd(cmd);
	}

	public static void CmdLeaveInstance()
	{
		SendCmd(new UEGSC2SLeaveInstance());
	}

	public static void CmdResetInstanceTimes(uint instanceId)
	{
		UEGSC2SResetInstanceTimes cmd = new UEGSC2SResetInstanceTimes();
		cmd.instance_id = instanceId;
		SendCmd(cmd);
	}

	public static void UEGSC2STaskNotify(int type, uint taskId)
	{
		global::UEGSC2STaskNotify cmd = new global::UEGSC2STaskNotify();
		cmd.type = type;
		cmd.task_id = taskId;
		SendCmd(cmd);
	}

	/// <summary>
	/// Forwards the enum's int value to the int overload.
	/// </summary>
	public static void UEGSC2STaskNotify(TaskNotifyType type, uint taskId)
	{
		UEGSC2STaskNotify((int)type, taskId);
	}

	public static void WipeoutWeekTask(int taskId)
	{
		UEGSC2SWipeoutWeekTask cmd = new UEGSC2SWipeoutWeekTask();
		cmd.taskId = taskId;
		SendCmd(cmd);
	}

	public static void GetBattleInfo()
	{
		SendCmd(new UEGSC2SGETBATTLEINFO());
	}
	#endregion

	#region 血战竞技场
	public static void BloodArenaBuffBuy(int buffId, uint buffCost)
	{
		UEGSC2SBloodArenaBuffBuy cmd = new UEGSC2SBloodArenaBuffBuy();
		cmd.buffid = buffId;
		cmd.buffcost = buffCost;
		SendCmd(cmd);
	}

	public static void BloodArenaPlayerReady()
	{
		SendCmd(new UEGSC2SBloodArenaPlayerReady());
	}

	public static void BloodArenaWipe()
	{
		SendCmd(new UEGSC2SBloodArenaWipeOut());
	}
	#endregion

	#region 阵营
	public static void EnterCamp()
	{
		SendCmd(new UEGSC2SENTERCAMP());
	}

	public static void GetCampInfo()
	{
		SendCmd(new UEGSC2SGetCampInfo());
	}

	public static void GetCampWarProgress()
	{
		SendCmd(new UEGSC2SGetCampWarProgress());
	}

	public static void GetCampWarLevelAward(int level)
	{
		UEGSC2SGetCampReward cmd = new UEGSC2SGetCampReward();
		// The level is narrowed to a byte.
		cmd.level = (byte)level;
		SendCmd(cmd);
	}
	#endregion

	#region 帮派
	public static void GetLeagueKillerTopList(long leagueId)
	{
		UEGSC2SGetLeagueKillerTopList cmd = new UEGSC2SGetLeagueKillerTopList();
		cmd.league_id = leagueId;
		SendCmd(cmd);
	}

	public static void GainLeagueSkillItem()
	{
		SendCmd(new UEGSC2SGainLeagueSkillItem());
	}

	public static void GetLeagueSkillItemInfo()
	{
		SendCmd(new UEGSC2SGetLeagueSkillItemInfo());
	}

	public static void GetSacrificeData()
	{
		SendCmd(new UEGSC2SGetSacrificeData());
	}
	#endregion

	#region 坐骑
	public static void CmdMountUnlock(int tid)
	{
		UEGSC2SMountUnlock cmd = new UEGSC2SMountUnlock();
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void CmdMountUpgrade(int tid)
	{
		UEGSC2SMountUpgrade cmd = new UEGSC2SMountUpgrade();
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void CmdMountBreak(int tid)
	{
		UEGSC2SMountBreak cmd = new UEGSC2SMountBreak();
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void CmdMountRide(int tid, byte ride)
	{
		UEGSC2SMountRide cmd = new UEGSC2SMountRide();
		cmd.tid = tid;
		cmd.ride = ride;
		SendCmd(cmd);
	}

	public static void CmdMountTimeLimitActive(uint mountID)
	{
		UEGSC2SMountTimeLimitActive cmd = new UEGSC2SMountTimeLimitActive();
		cmd.mountID = mountID;
		SendCmd(cmd);
	}

	public static void MountLoadEquip(int mountId, byte location, int index, int slot)
	{
		UEGSC2SMountEquip cmd = new UEGSC2SMountEquip();
		cmd.mountid = mountId;
		cmd.location = location;
		// The bag index is narrowed to short.
		cmd.index = (short)index;
		cmd.slot = slot;
		SendCmd(cmd);
	}

	public static void MountUnLoadEquip(int mountId, int slot)
	{
		UEGSC2SMountUnloadEquip cmd = new UEGSC2SMountUnloadEquip();
		cmd.mountid = mountId;
		cmd.slot = slot;
		SendCmd(cmd);
	}

	public static void MountEquipEmpower(byte location, int num, ushort[] slot)
	{
		UEGSC2SMountEquipEmpower cmd = new UEGSC2SMountEquipEmpower();
		cmd.location = location;
		cmd.num = num;
		cmd.slot = slot;
		SendCmd(cmd);
	}

	public static void MountEquipUpgrade(int mountId, int slot)
	{
		UEGSC2SMountEquipUpgrade cmd = new UEGSC2SMountEquipUpgrade();
		cmd.mountid = mountId;
		cmd.slot = slot;
		SendCmd(cmd);
	}

	public static void MountEquipSlotUpgrade(int mountId, int slot)
	{
		// The slot upgrade is sent as the slot-cultivate command.
		UEGSC2SMountEquipSlotCultivate cmd = new UEGSC2SMountEquipSlotCultivate();
		cmd.mountID = mountId;
		cmd.slot = slot;
		SendCmd(cmd);
	}

	public static void MountMultiInvite(long who)
	{
		UEGSC2SBindRideInvite cmd = new UEGSC2SBindRideInvite();
		cmd.who = who;
		SendCmd(cmd);
	}

	public static void MountMultiInviteReply(long who, int param)
	{
		UEGSC2SBindRideInviteReply cmd = new UEGSC2SBindRideInviteReply();
		cmd.who = who;
		cmd.param = param;
		SendCmd(cmd);
	}

	public static void MountMultiApply(long who)
	{
		UEGSC2SBindRideApply cmd = new UEGSC2SBindRideApply();
		cmd.who = who;
		SendCmd(cmd);
	}

	public static void MountMultiApplyReply(long who, int param)
	{
		UEGSC2SBindRideApplyReply cmd = new UEGSC2SBindRideApplyReply();
		cmd.who = who;
		cmd.param = param;
		SendCmd(cmd);
	}

	public static void MountMultiCancel()
	{
		SendCmd(new UEGSC2SBindRideCancle());
	}
	#endregion

	#region 翅膀
	public static void CmdWingUnlock(uint wingID)
	{
		UEGSC2SWingUnlock cmd = new UEGSC2SWingUnlock();
		cmd.wingID = wingID;
		SendCmd(cmd);
	}

	// upgrade is the wing's training (answered by WING_TRAIN_RE)
	public static void CmdWingUpgrade(uint wingID)
	{
		UEGSC2SWingTrain cmd = new UEGSC2SWingTrain();
		cmd.wingID = wingID;
		SendCmd(cmd);
	}

	// break is the wing's stage upgrade (answered by WING_UPGRADE_RE)
	public static void CmdWingBreak(uint wingID)
	{
		UEGSC2SWingUpgrade cmd = new UEGSC2SWingUpgrade();
		cmd.wingID = wingID;
		SendCmd(cmd);
	}

	public static void CmdWingSwitch(int wingID, byte oper)
	{
		UEGSC2SPlayerWing cmd = new UEGSC2SPlayerWing();
		// The int id is cast to uint for the command field.
		cmd.wingID = (uint)wingID;
		cmd.oper = oper;
		SendCmd(cmd);
	}

	public static void CmdWingTimeLimitActive(uint wingID)
	{
		UEGSC2SWingTimeLimitActive cmd = new UEGSC2SWingTimeLimitActive();
		cmd.wingID = wingID;
		SendCmd(cmd);
	}

	public static void WingQuenchingApply(int wingTid, int pointIndex, int[] elementWings, bool isTypeOnly)
	{
		UEGSC2SWingQuenching cmd = new UEGSC2SWingQuenching();
		cmd.wingTid = wingTid;
		cmd.pointIndex = pointIndex;
		cmd.elementWings = elementWings;
		cmd.isTypeOnly = isTypeOnly;
		SendCmd(cmd);
	}

	public static void WingQuenchingResultConfirm(int wingTid, int pointIndex, bool isSave)
	{
		UEGSC2SWingQuenchingResultConfirm cmd = new UEGSC2SWingQuenchingResultConfirm();
		cmd.wing_tid = wingTid;
		cmd.pointIndex = pointIndex;
		cmd.isSave = isSave;
		SendCmd(cmd);
	}
	#endregion

	#region 魂器
	public static void HorcruxUnlock(uint horcruxId)
	{
		UEGSC2SHorcruxUnlock cmd = new UEGSC2SHorcruxUnlock();
		cmd.horcruxId = horcruxId;
		SendCmd(cmd);
	}

	public static void HorcruxUpgrade(uint horcruxId)
	{
		UEGSC2SHorcruxUpgrade cmd = new UEGSC2SHorcruxUpgrade();
		cmd.horcruxId = horcruxId;
		SendCmd(cmd);
	}

	public static void HorcruxBreak(uint horcruxId)
	{
		UEGSC2SHorcruxBreak cmd = new UEGSC2SHorcruxBreak();
		cmd.horcruxId = horcruxId;
		SendCmd(cmd);
	}

	public static void HorcruxActive(uint horcruxId, bool active)
	{
		UEGSC2SHorcruxActive cmd = new UEGSC2SHorcruxActive();
		cmd.horcruxId = horcruxId;
		// Active goes out as 1 and inactive as 0.
		cmd.activeType = (byte)(active ? 1 : 0);
		SendCmd(cmd);
	}
	#endregion

	#region 装备与宝石
	public static void UEGSC2SReinforce(ushort index, int tid)
	{
		global::UEGSC2SReinforce cmd = new global::UEGSC2SReinforce();
		cmd.index = index;
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void GemCompose(uint gemTid, DlgGemCompose.GEM_COMPOSE_TYPE type)
	{
		UEGSC2SGemCompose cmd = new UEGSC2SGemCompose();
		cmd.gem_tid = gemTid;
		// The compose type enum goes out as a single byte.
		cmd.flag = (byte)type;
		SendCmd(cmd);
	}

	public static void CmdFastShopping(uint itemId, int amount)
	{
		UEGSC2SFastShopping cmd = new UEGSC2SFastShopping();
		cmd.itemId = itemId;
		cmd.amount = amount;
		SendCmd(cmd);
	}
	#endregion

	#region 福利与VIP
	public static void BuyVipGift(byte level)
	{
		UEGSC2SBuyVipGift cmd = new UEGSC2SBuyVipGift();
		cmd.level = level;
		SendCmd(cmd);
	}

	// Award indexes go out as bits of one mask: index i sets bit i.
	public static void CmdAcceptActivityAward(int activityId, int[] awardIndexes)
	{
		UEGSC2SAcceptActivityAward cmd = new UEGSC2SAcceptActivityAward();
		// The activity id is cast to uint.
		cmd.tid = (uint)activityId;
		cmd.index_mask = 0;
		if (awardIndexes != null)
		{
			// Each valid index sets one bit, so {0, 3} gives 1|8 = 9; a repeated index sets the
			// same bit again and changes nothing.
			for (int i = 0; i < awardIndexes.Length; i++)
			{
				// The range check matters because C# uses only the low 5 bits of an int shift
				// count, so index 33 would otherwise set bit 1.
				if (awardIndexes[i] >= 0 && awardIndexes[i] < 32)
				{
					cmd.index_mask |= 1 << awardIndexes[i];
				}
			}
		}
		SendCmd(cmd);
	}

	public static void PayActivityAward(uint tid, UEWelfare.WelfareCondition cond)
	{
		UEGSC2SPayActivityAward cmd = new UEGSC2SPayActivityAward();
		cmd.tid = tid;
		// The welfare condition enum goes out as its int value.
		cmd.cond = (int)cond;
		SendCmd(cmd);
	}

	// tid 0 pays for the whole buy-back activity
	public static void PayBuyBackActivity(uint tid = 0)
	{
		UEGSC2SPayBuyBackActivity cmd = new UEGSC2SPayBuyBackActivity();
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void ClearBuyBackActivity()
	{
		SendCmd(new UEGSC2SClearBuyBackActivity());
	}

	public static void ClearOpenServerActivity()
	{
		SendCmd(new UEGSC2SClearOpenServerActivity());
	}

	public static void CmdSummonLocationUnlock()
	{
		SendCmd(new UEGSC2SSummonLocationUnlock());
	}
	#endregion

	#region 拍卖
	public static void AuctionOpen(uint tid, int bagIndex, uint slot, uint count, uint price)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		// The payload is 20 bytes: tid, bagIndex, slot, count and price, in this order, each as a
		// 4-byte little-endian value.
		bw.Write(tid);
		bw.Write(bagIndex);
		bw.Write(slot);
		bw.Write(count);
		bw.Write(price);
		SendAuctionOP(AUCTION_OP_OPEN, ms, bw);
	}

	public static void AuctionReOpen(ushort mailId, uint tid, uint count, uint price)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		// mailId takes 2 bytes, so this payload is 2 + 3*4 = 14 bytes.
		bw.Write(mailId);
		bw.Write(tid);
		bw.Write(count);
		bw.Write(price);
		SendAuctionOP(AUCTION_OP_REOPEN, ms, bw);
	}

	public static void AuctionPutBag(ushort mailId)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		// The payload is only the 2-byte mail id.
		bw.Write(mailId);
		SendAuctionOP(AUCTION_OP_PUT_BAG, ms, bw);
	}

	private static void SendAuctionOP(uint op, MemoryStream ms, BinaryWriter bw)
	{
		// Flushing before ms.ToArray puts any bytes still held by the writer into the stream; bw
		// must be the writer built on ms for the payload to be complete.
		bw.Flush();
		UEGSC2SAuctionOP cmd = new UEGSC2SAuctionOP();
		// The sub-command id travels beside the payload, and the server reads the payload layout
		// from it.
		cmd.cmdID = op;
		cmd.content = ms.ToArray();
		cmd.len = (uint)cmd.content.Length;
		SendCmd(cmd);
	}
	#endregion

	#region 邮件
	public static void MailRead(ushort mailId)
	{
		SendMailOP(MAIL_OP_READ, mailId);
	}

	public static void MailGetAttach(ushort mailId)
	{
		SendMailOP(MAIL_OP_GET_ATTACH, mailId);
	}

	private static void SendMailOP(uint op, ushort mailId)
	{
		UEGSC2SMailOP cmd = new UEGSC2SMailOP();
		cmd.mailCmdID = op;
		// GetBytes on a ushort gives 2 bytes in the machine's byte order, so len is always 2.
		cmd.content = System.BitConverter.GetBytes(mailId);
		cmd.len = (uint)cmd.content.Length;
		SendCmd(cmd);
	}
	#endregion

	#region 家园
	public static void EnterHome(long ownerId)
	{
		UEGSC2SEnterHome cmd = new UEGSC2SEnterHome();
		cmd.owner_id = ownerId;
		SendCmd(cmd);
	}

	public static void HomeKickOut()
	{
		SendCmd(new UEGSC2SHomeKickOut());
	}

	public static void GetAllHouseInfo()
	{
		SendCmd(new UEGSC2SHomeGetAllHouseInfo());
	}

	public static void GetHouseInfo(int worldId, int houseId)
	{
		UEGSC2SHomeGetHouseInfo cmd = new UEGSC2SHomeGetHouseInfo();
		cmd.world_id = worldId;
		cmd.house_id = houseId;
		SendCmd(cmd);
	}

	public static void HomeAuction(int worldId, int houseId, int price)
	{
		UEGSC2SHomeAuction cmd = new UEGSC2SHomeAuction();
		cmd.world_id = worldId;
		cmd.house_id = houseId;
		cmd.price = price;
		SendCmd(cmd);
	}

	public static void HomeCancelBid(int worldId, int houseId)
	{
		UEGSC2SCancelHouseBid cmd = new UEGSC2SCancelHouseBid();
		cmd.world_id = worldId;
		cmd.house_id = houseId;
		SendCmd(cmd);
	}

	public static void HomeNormalHouseBuy(int worldId, int houseType)
	{
		UEGSC2SNormalHouseBuy cmd = new UEGSC2SNormalHouseBuy();
		cmd.world_id = worldId;
		cmd.house_type = houseType;
		SendCmd(cmd);
	}

	public static void HomeIndoorUpdate(int homeType)
	{
		UEGSC2SHomeIndoorUpdate cmd = new UEGSC2SHomeIndoorUpdate();
		cmd.homeType = homeType;
		SendCmd(cmd);
	}

	public static void HomeInventoryQuery()
	{
		SendCmd(new UEGSC2SHomeInventoryQuery());
	}

	public static void HomeLandMarkActive()
	{
		SendCmd(new UEGSC2SHomeLandMarkActive());
	}

	public static void HomeOwnerGetAllGift()
	{
		SendCmd(new UEGSC2SHomeOwnerGetAllGift());
	}

	public static void HomeMainTainSaveMoney(int money)
	{
		UEGSC2SMainTainMoneyChange cmd = new UEGSC2SMainTainMoneyChange();
		cmd.money = money;
		SendCmd(cmd);
	}

	public static void HomeBuyMaid(int tid)
	{
		UEGSC2SHomeGetMaid cmd = new UEGSC2SHomeGetMaid();
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void HomeActiveMaid(int tid)
	{
		UEGSC2SHomeActiveMaid cmd = new UEGSC2SHomeActiveMaid();
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void BeginDecoration()
	{
		SendCmd(new UEGSC2SHomeBeginDecoration());
	}

	public static void EndDecoration()
	{
		SendCmd(new UEGSC2SHomeEndDecoration());
	}

	public static void BuyFurniture(int buyType, List<UEGSC2SBuyFurniture.BuyInfo> infos)
	{
		UEGSC2SBuyFurniture cmd = new UEGSC2SBuyFurniture();
		cmd.buyType = buyType;
		// When infos is null, the command keeps the list it was created with, and size counts that
		// list rather than the argument.
		if (infos != null)
		{
			cmd.info = infos;
		}
		cmd.size = cmd.info.Count;
		SendCmd(cmd);
	}

	public static void PutFurniture(long mid, int dir, int cellX, int cellZ, bool put, int tid)
	{
		UEGSC2SPutFurniture cmd = new UEGSC2SPutFurniture();
		// The long mid is cast to int, which keeps its low 32 bits.
		cmd.index = (int)mid;
		cmd.dir = dir;
		cmd.cellX = cellX;
		cmd.cellZ = cellZ;
		// The put flag goes out as 1 and a take-back as 0.
		cmd.statu = put ? 1 : 0;
		cmd.tid = tid;
		SendCmd(cmd);
	}

	public static void UpgradeFurniture(int dir, int cellX, int cellZ, bool placed, uint newTid, uint configId, int oldFurId, int midOld)
	{
		UEGSC2SFurnitureUpgrade cmd = new UEGSC2SFurnitureUpgrade();
		cmd.dir = dir;
		cmd.cellX = cellX;
		cmd.cellZ = cellZ;
		cmd.statu = placed ? 1 : 0;
		// newTid, configId, oldFurId and midOld go into gain_id, config_id, previewId and
		// preindex, in that order.
		cmd.gain_id = newTid;
		cmd.config_id = configId;
		cmd.previewId = oldFurId;
		cmd.preindex = midOld;
		SendCmd(cmd);
	}
	#endregion

	// a string as an int32 byte count then UTF-16LE bytes
	private static void WriteString(BinaryWriter bw, string str)
	{
		// Null becomes an empty string, written as a 4-byte length of 0 and no bytes; "ab" gives a
		// length of 4 followed by 4 bytes.
		byte[] buf = System.Text.Encoding.Unicode.GetBytes(str != null ? str : string.Empty);
		bw.Write(buf.Length);
		bw.Write(buf);
	}
}
