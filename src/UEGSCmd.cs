/*
 * Defines the game-server command packets as a base class that carries a ushort command id and
 * many client-to-server subclasses. Each subclass fixes its id in its parameterless constructor.
 * Each Marshal override first calls the base Marshal, which writes only the id, and then appends
 * the subclass's fields to the same stream in a fixed order. Outgoing commands are sent by setting
 * the public fields and calling Marshal, which returns a new OctetsStreamLE every time. Incoming
 * server-to-client ids are resolved by CreateS2CCmd through a static table that is built by
 * reflection on the first call and is not rebuilt after that. The instance it returns can then be
 * filled by UnMarshal.
 */
using System;
using System.Collections.Generic;
using GNET;
using GNET.Common;

/// <summary>
/// A game-server command carried in LineData: a 2-byte id then the fields, little-endian.
/// Client-to-server (UEGSC2S*) and server-to-client (UEGSS2C*) ids are separate spaces.
/// </summary>
public class UEGSCmd
{
	/// <summary>
	/// The constructor sets this, Marshal writes it first, and UnMarshal overwrites it with the id
	/// read from the stream. BuildS2CTable also reads it from a fresh instance to learn which id
	/// each class answers to.
	/// </summary>
	public ushort	idCmd;

	// server-to-client id -> packet class, filled once from the UEGSS2C* classes
	private static Dictionary<ushort, Type> s_S2CCmdTypes = null;

	/// <summary>
	/// The cast keeps only the low 16 bits of the id. For example, 70000 would become 4464. Every
	/// id passed in this file, including 970, fits without change.
	/// </summary>
	public UEGSCmd(int id)
	{
		idCmd = (ushort)id;
	}

	/// <summary>
	/// Creates a new stream that holds only the id. Each override calls this first and appends its
	/// fields to the returned stream, so the id always leads. The field order on the wire is the
	/// order of the marshal calls.
	/// </summary>
	public virtual OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = new OctetsStreamLE();
		_os_.marshal(this.idCmd);
		return _os_;
	}

	/// <summary>
	/// Reads only the id. The classes in this file override Marshal alone, so an instance filled
	/// through this method gets no other fields from the stream.
	/// </summary>
	public virtual void UnMarshal(OctetsStreamLE os)
	{
		idCmd = os.unmarshal_ushort();
	}

	/// <summary>
	/// Creates the empty packet for a server-to-client id, or null if no class has that id.
	/// </summary>
	public static UEGSCmd CreateS2CCmd(ushort id)
	{
		// The table is built on the first lookup rather than at type load. That first call pays
		// for a scan of the whole assembly.
		if (s_S2CCmdTypes == null)
		{
			BuildS2CTable();
		}
		Type type = null;
		// An unknown id returns null rather than throwing, so callers must check the result before
		// using it.
		if (!s_S2CCmdTypes.TryGetValue(id, out type))
		{
			return null;
		}
		// Each call returns a new instance whose fields are all defaults. Only the id is set, by
		// the subclass constructor, until UnMarshal runs.
		return (UEGSCmd)Activator.CreateInstance(type);
	}

	// Each UEGSS2C* class names its id in its constructor; read it once from an instance.
	private static void BuildS2CTable()
	{
		// Entries are collected in a local dictionary, and the static field is assigned only once
		// the scan has finished.
		Dictionary<ushort, Type> table = new Dictionary<ushort, Type>();
		// Only the assembly that contains UEGSCmd is scanned. A matching class in another assembly
		// is never registered.
		Type[] types = typeof(UEGSCmd).Assembly.GetTypes();
		for (int i = 0; i < types.Length; i++)
		{
			Type t = types[i];
			// A type is kept only if all four tests pass: it is concrete, its name starts with
			// UEGSS2C, it derives from UEGSCmd, and it has a public parameterless constructor. The
			// last test keeps Activator.CreateInstance from throwing on a class that lacks one.
			// The UEGSC2S classes in this file fail on the name prefix alone.
			if (t.IsAbstract || !t.Name.StartsWith("UEGSS2C") || !typeof(UEGSCmd).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
			{
				continue;
			}
			// Building an instance is how the id is learned, so the class's parameterless
			// constructor runs once here during the scan.
			UEGSCmd cmd = (UEGSCmd)Activator.CreateInstance(t);
			Type old = null;
			// When two classes share an id, the error is logged and the first one registered keeps
			// the slot. Which class is first follows the order GetTypes returns, and that order is
			// not a defined one.
			if (table.TryGetValue(cmd.idCmd, out old))
			{
				BelraVex.UELogMan.LogError("GS cmd id " + cmd.idCmd + " used by " + old.Name + " and " + t.Name, BelraVex.LoggerFile.LF_DEFAULT);
				continue;
			}
			table.Add(cmd.idCmd, t);
		}
		// The field becomes non-null only after the full scan, so CreateS2CCmd never looks up ids
		// in a half-filled table.
		s_S2CCmdTypes = table;
	}
}

public class UEGSC2SPlayerUnlockServantShape : global::UEGSCmd
{
	public uint	servantShapeID;

	public UEGSC2SPlayerUnlockServantShape()
		: base( 103)
	{
	}
	/// <summary>
	/// Every override below follows this shape: take the id-only stream from base.Marshal, then
	/// append the fields. The OctetsStreamLE overload used is chosen by each field's declared type
	/// at compile time. Changing a field from uint to int, or from short to int, therefore changes
	/// what is written.
	/// </summary>
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.servantShapeID);
		return _os_;
	}
}

public class UEGSC2SMailOP : global::UEGSCmd
{
	public uint	mailCmdID;
	public uint	len;
	public byte[]	content;

	public UEGSC2SMailOP()
		: base( 58)
	{
	}
	/// <summary>
	/// The layout is mailCmdID, then len, then exactly len single-byte marshal calls taken from
	/// content.
	/// </summary>
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.mailCmdID);
		_os_.marshal(this.len);
		// The loop runs on len, not on content.Length. With len 3 and a 5-byte array, only
		// content[0] to content[2] are sent. content must hold at least len bytes, and a null
		// content is only skipped when len is 0.
		for (int i = 0; i < this.len; i++)
		{
			_os_.marshal(this.content[i]);
		}
		return _os_;
	}
}

public class UEGSC2SClearFatigue : global::UEGSCmd
{
	public UEGSC2SClearFatigue()
		: base( 59)
	{
	}
	/// <summary>
	/// This command has no fields, so its stream is just the id. Every override in this file that
	/// only returns base.Marshal produces the same id-only stream.
	/// </summary>
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SServantUpgrade : global::UEGSCmd
{
	public uint	tid;

	public UEGSC2SServantUpgrade()
		: base( 106)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.tid);
		return _os_;
	}
}

public class UEGSC2SSummonServant : global::UEGSCmd
{
	/// <summary>
	/// Each entry is written as tid followed by location, so the entries sit interleaved on the
	/// wire rather than as two separate arrays.
	/// </summary>
	public struct SUMMON_INFO
	{
		public uint	tid;
		public sbyte	location;
	}

	public byte	count;
	public global::UEGSC2SSummonServant.SUMMON_INFO[]	summon_info;

	public UEGSC2SSummonServant()
		: base( 104)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// count is written exactly as set, whatever the array holds.
		_os_.marshal(this.count);
		// Entries are written only when the array is non-null and count is above 0. For example,
		// count 0 with a 2-entry array sends no entries, and count 2 with a null array sends the
		// count alone.
		if ( null != this.summon_info && this.count > 0 )
		{
			// The loop covers the whole array, not count entries, so count and summon_info.Length
			// have to agree for the receiver to stay aligned.
			for ( int i = 0; i < this.summon_info.Length; ++ i )
			{
		_os_.marshal(this.summon_info[i].tid);
		_os_.marshal(this.summon_info[i].location);
			}
		}
		return _os_;
	}
}

public class UEGSC2SSummonLocationUnlock : global::UEGSCmd
{
	public UEGSC2SSummonLocationUnlock()
		: base( 105)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SPlayerFeedServant : global::UEGSCmd
{
	public uint	tid;
	public uint	stoneTid;
	public short	num;

	public UEGSC2SPlayerFeedServant()
		: base( 102)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.tid);
		_os_.marshal(this.stoneTid);
		_os_.marshal(this.num);
		return _os_;
	}
}

public class UEGSC2SMountUnlock : global::UEGSCmd
{
	public int	tid;

	public UEGSC2SMountUnlock()
		: base( 107)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.tid);
		return _os_;
	}
}

public class UEGSC2SMountUpgrade : global::UEGSCmd
{
	public int	tid;

	public UEGSC2SMountUpgrade()
		: base( 108)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.tid);
		return _os_;
	}
}

public class UEGSC2SMountBreak : global::UEGSCmd
{
	public int	tid;

	public UEGSC2SMountBreak()
		: base( 109)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.tid);
		return _os_;
	}
}

public class UEGSC2SMountRide : global::UEGSCmd
{
	public int	tid;
	public byte	ride;

	public UEGSC2SMountRide()
		: base( 110)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.tid);
		_os_.marshal(this.ride);
		return _os_;
	}
}

public class UEGSC2SLuckyDraw : global::UEGSCmd
{
	public byte	fund_type;
	public byte	draw_type;

	public UEGSC2SLuckyDraw()
		: base( 39)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.fund_type);
		_os_.marshal(this.draw_type);
		return _os_;
	}
}

public class UEGSC2SQueryLuckyDrawData : global::UEGSCmd
{
	public UEGSC2SQueryLuckyDrawData()
		: base( 38)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SComposeEquip : global::UEGSCmd
{
	public uint	equip_tid;
	public byte	item_count;
	public uint[]	items;

	public UEGSC2SComposeEquip()
		: base( 24)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.equip_tid);
		// item_count is written as set. The items array is then written in full whenever it is
		// non-null, with no count check, unlike SummonServant.
		_os_.marshal(this.item_count);
		if ( null != this.items )
		{
			for ( int i = 0; i < this.items.Length; ++ i )
			{
		_os_.marshal(this.items[i]);
			}
		}
		return _os_;
	}
}

public class UEGSC2SGetMidasInfo : global::UEGSCmd
{
	public UEGSC2SGetMidasInfo()
		: base( 61)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SDecomposeEquip : global::UEGSCmd
{
	/// <summary>
	/// Each entry goes out as a short index followed by a uint tid.
	/// </summary>
	public struct EQUIP
	{
		public short	index;
		public uint	tid;
	}

	public ushort	equip_count;
	public global::UEGSC2SDecomposeEquip.EQUIP[]	equips;

	public UEGSC2SDecomposeEquip()
		: base( 25)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// equip_count is a ushort, while the item counts in ComposeEquip and SummonServant are
		// single bytes.
		_os_.marshal(this.equip_count);
		if ( null != this.equips )
		{
			for ( int i = 0; i < this.equips.Length; ++ i )
			{
		_os_.marshal(this.equips[i].index);
		_os_.marshal(this.equips[i].tid);
			}
		}
		return _os_;
	}
}

public class UEGSC2SPlayerMidas : global::UEGSCmd
{
	public UEGSC2SPlayerMidas()
		: base( 62)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SLeagueOP : global::UEGSCmd
{
	public uint	leagueCmdID;
	public uint	len;
	public byte[]	content;

	public UEGSC2SLeagueOP()
		: base( 63)
	{
	}
	/// <summary>
	/// Same layout as UEGSC2SMailOP: the sub-command id, len, then len bytes from content, one
	/// marshal call each.
	/// </summary>
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.leagueCmdID);
		_os_.marshal(this.len);
		for (int i = 0; i < this.len; i++)
		{
			_os_.marshal(this.content[i]);
		}
		return _os_;
	}
}

public class UEGSC2SSetPVPModel : global::UEGSCmd
{
	public sbyte	pvpMask;

	public UEGSC2SSetPVPModel()
		: base( 111)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.pvpMask);
		return _os_;
	}
}

/// <summary>
/// Declares no Marshal override, so the inherited base method writes just the id. The result is the
/// same as the id-only classes that override and return base.Marshal.
/// </summary>
public class UEGSC2SQueryPvpLadderData : global::UEGSCmd
{
	public UEGSC2SQueryPvpLadderData()
		: base( 112)
	{
	}
}

public class UEGSC2SQueryPortraitInfo : global::UEGSCmd
{
	public long	id;

	public UEGSC2SQueryPortraitInfo()
		: base( 113)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.id);
		return _os_;
	}
}

public class UEGSC2SPlayerUnlockEffectLv : global::UEGSCmd
{
	public byte	effectLv;

	public UEGSC2SPlayerUnlockEffectLv()
		: base( 69)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.effectLv);
		return _os_;
	}
}

public class UEGSC2SPlayerSwitchEffectLv : global::UEGSCmd
{
	public byte	effectLv;

	public UEGSC2SPlayerSwitchEffectLv()
		: base( 70)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.effectLv);
		return _os_;
	}
}

public class UEGSC2SFastShopping : global::UEGSCmd
{
	public uint	itemId;
	public int	amount;

	public UEGSC2SFastShopping()
		: base( 71)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.itemId);
		_os_.marshal(this.amount);
		return _os_;
	}
}

public class UEGSC2SEnterPVPLadderCombat : global::UEGSCmd
{
	public UEGSC2SEnterPVPLadderCombat()
		: base( 114)
	{
	}
}

public class UEGSC2SPlayerLeaveOfflineArena : global::UEGSCmd
{
	public UEGSC2SPlayerLeaveOfflineArena()
		: base( 115)
	{
	}
}

public class UEGSC2SPlayerChargePvpladderCount : global::UEGSCmd
{
	public UEGSC2SPlayerChargePvpladderCount()
		: base( 116)
	{
	}
}

public class UEGSC2SAuctionOP : global::UEGSCmd
{
	public uint	cmdID;
	public uint	len;
	public byte[]	content;

	public UEGSC2SAuctionOP()
		: base( 60)
	{
	}
	/// <summary>
	/// Same shape as the mail and league commands: cmdID, then len, then the first len bytes of
	/// content.
	/// </summary>
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.cmdID);
		_os_.marshal(this.len);
		for (int i = 0; i < this.len; i++)
		{
			_os_.marshal(this.content[i]);
		}
		return _os_;
	}
}

public class UEGSC2SMountTimeLimitActive : global::UEGSCmd
{
	public uint	mountID;

	public UEGSC2SMountTimeLimitActive()
		: base( 117)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.mountID);
		return _os_;
	}
}

public class UEGSC2SWingUnlock : global::UEGSCmd
{
	public uint	wingID;

	public UEGSC2SWingUnlock()
		: base( 118)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.wingID);
		return _os_;
	}
}

public class UEGSC2SWingTrain : global::UEGSCmd
{
	public uint	wingID;

	public UEGSC2SWingTrain()
		: base( 119)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.wingID);
		return _os_;
	}
}

public class UEGSC2SWingUpgrade : global::UEGSCmd
{
	public uint	wingID;

	public UEGSC2SWingUpgrade()
		: base( 120)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.wingID);
		return _os_;
	}
}

public class UEGSC2SPlayerWing : global::UEGSCmd
{
	public uint	wingID;
	public byte	oper;

	public UEGSC2SPlayerWing()
		: base( 121)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.wingID);
		_os_.marshal(this.oper);
		return _os_;
	}
}

public class UEGSC2SWingTimeLimitActive : global::UEGSCmd
{
	public uint	wingID;

	public UEGSC2SWingTimeLimitActive()
		: base( 122)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.wingID);
		return _os_;
	}
}

public class UEGSC2SAcceptActivityAward : global::UEGSCmd
{
	public uint	tid;
	public int	index_mask;

	public UEGSC2SAcceptActivityAward()
		: base( 72)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.tid);
		// index_mask is written as an int, directly after the uint tid.
		_os_.marshal(this.index_mask);
		return _os_;
	}
}

public class UEGSC2SPlayerExchange : global::UEGSCmd
{
	public int	store_tid;
	public int	item_tid;

	public UEGSC2SPlayerExchange()
		: base( 123)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.store_tid);
		_os_.marshal(this.item_tid);
		return _os_;
	}
}

public class UEGSC2SLeagueDinnerDonate : global::UEGSCmd
{
	public UEGSC2SLeagueDinnerDonate()
		: base( 124)
	{
	}
}

public class UEGSC2STitleSelect : global::UEGSCmd
{
	public byte	op;
	public int	title;

	public UEGSC2STitleSelect()
		: base( 73)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.op);
		_os_.marshal(this.title);
		return _os_;
	}
}

public class UEGSC2STitleView : global::UEGSCmd
{
	public short	count;
	public int[]	title;

	public UEGSC2STitleView()
		: base( 74)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// The loop is bounded by count, so title needs at least count entries. A count of 0 or
		// less writes nothing after the count itself.
		_os_.marshal(this.count);
		for ( int i = 0; i < this.count; ++ i )
		{
		_os_.marshal(this.title[i]);
		}
		return _os_;
	}
}

public class UEGSC2SPayArenaTicket : global::UEGSCmd
{
	public sbyte	type;

	public UEGSC2SPayArenaTicket()
		: base( 75)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.type);
		return _os_;
	}
}

public class UEGSC2SResetArenaRecord : global::UEGSCmd
{
	public UEGSC2SResetArenaRecord()
		: base( 76)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SGemInlay : global::UEGSCmd
{
	public byte	equip_location;
	public short	equip_index;
	public short	gem_index;
	public byte	slot;

	public UEGSC2SGemInlay()
		: base( 77)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.equip_location);
		_os_.marshal(this.equip_index);
		_os_.marshal(this.gem_index);
		_os_.marshal(this.slot);
		return _os_;
	}
}

public class UEGSC2SGemUnlay : global::UEGSCmd
{
	public byte	location;
	public short	index;
	public byte	slot;

	public UEGSC2SGemUnlay()
		: base( 78)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.location);
		_os_.marshal(this.index);
		_os_.marshal(this.slot);
		return _os_;
	}
}

public class UEGSC2SGemCompose : global::UEGSCmd
{
	public uint	gem_tid;
	public byte	flag;

	public UEGSC2SGemCompose()
		: base( 79)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.gem_tid);
		_os_.marshal(this.flag);
		return _os_;
	}
}

public class UEGSC2SUseGiftCard : global::UEGSCmd
{
	public uint	size;
	public byte[]	num;

	public UEGSC2SUseGiftCard()
		: base( 80)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.size);
		// size is written as set, while the number of bytes sent comes from num.Length. num must
		// be non-null.
		for (int i = 0; i < this.num.Length; i++)
		{
			_os_.marshal(this.num[i]);
		}
		return _os_;
	}
}

public class UEGSC2SLeagueRename : global::UEGSCmd
{
	public string	name;

	public UEGSC2SLeagueRename()
		: base( 970)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// The string is handed to the OctetsStreamLE string overload, which decides how its length
		// and bytes are encoded.
		_os_.marshal(this.name);
		return _os_;
	}
}

public class UEGSC2SSendFlowers : global::UEGSCmd
{
	public long	target;
	public int	num;

	public UEGSC2SSendFlowers()
		: base( 126)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.target);
		_os_.marshal(this.num);
		return _os_;
	}
}

public class UEGSC2SBuyVipGift : global::UEGSCmd
{
	public byte	level;

	public UEGSC2SBuyVipGift()
		: base( 82)
	{
	}
	/// <summary>
	/// level is a single byte.
	/// </summary>
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.level);
		return _os_;
	}
}

public class UEGSC2SGainCompensateExp : global::UEGSCmd
{
	public byte	type;

	public UEGSC2SGainCompensateExp()
		: base( 127)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.type);
		return _os_;
	}
}

public class UEGSC2SResetPKValue : global::UEGSCmd
{
	public UEGSC2SResetPKValue()
		: base( 128)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SActiveServantSkill : global::UEGSCmd
{
	public uint	servant_shape_tid;

	public UEGSC2SActiveServantSkill()
		: base( 129)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.servant_shape_tid);
		return _os_;
	}
}

public class UEGSC2SGetLeagueKillerTopList : global::UEGSCmd
{
	public long	league_id;

	public UEGSC2SGetLeagueKillerTopList()
		: base( 130)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.league_id);
		return _os_;
	}
}

public class UEGSC2SGETBATTLEINFO : global::UEGSCmd
{
	public UEGSC2SGETBATTLEINFO()
		: base( 131)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SBindItem : global::UEGSCmd
{
	public byte	location;
	public ushort	src;

	public UEGSC2SBindItem()
		: base( 133)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.location);
		_os_.marshal(this.src);
		return _os_;
	}
}

public class UEGSC2SBindSpreadCode : global::UEGSCmd
{
	public uint	size;
	public byte[]	num;

	public UEGSC2SBindSpreadCode()
		: base( 84)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.size);
		// Same layout as UEGSC2SUseGiftCard: size as set, then every byte of num.
		for (int i = 0; i < this.num.Length; i++)
		{
			_os_.marshal(this.num[i]);
		}
		return _os_;
	}
}

public class UEGSC2SGetSacrificeData : global::UEGSCmd
{
	public UEGSC2SGetSacrificeData()
		: base( 85)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SSacrifice : global::UEGSCmd
{
	public int	altar_id;

	public UEGSC2SSacrifice()
		: base( 86)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.altar_id);
		return _os_;
	}
}

public class UEGSC2SReleaseSacrificeHelpInfo : global::UEGSCmd
{
	public int	altar_id;

	public UEGSC2SReleaseSacrificeHelpInfo()
		: base( 87)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.altar_id);
		return _os_;
	}
}

public class UEGSC2SSwitchBloodSKill : global::UEGSCmd
{
	public uint	src;
	public uint	to;

	public UEGSC2SSwitchBloodSKill()
		: base( 132)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.src);
		_os_.marshal(this.to);
		return _os_;
	}
}

public class UEGSC2SUIOpenEventNotify : global::UEGSCmd
{
	public int	event_type;
	public int	event_id;
	/// <summary>
	/// The two floats follow the two ints in the order they are declared.
	/// </summary>
	public float	touch_pos_x;
	public float	touch_pos_y;

	public UEGSC2SUIOpenEventNotify()
		: base( 134)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.event_type);
		_os_.marshal(this.event_id);
		_os_.marshal(this.touch_pos_x);
		_os_.marshal(this.touch_pos_y);
		return _os_;
	}
}

public class UEGSC2SQuickGoto : global::UEGSCmd
{
	public int	pay_type;
	public int	world_tid;
	public int	line_id;
	public float	x;
	public float	y;
	public float	z;

	public UEGSC2SQuickGoto()
		: base( 101)
	{
	}
	/// <summary>
	/// The three ints come before the float coordinates x, y and z, in that order.
	/// </summary>
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.pay_type);
		_os_.marshal(this.world_tid);
		_os_.marshal(this.line_id);
		_os_.marshal(this.x);
		_os_.marshal(this.y);
		_os_.marshal(this.z);
		return _os_;
	}
}

public class UEGSC2SEngaged : global::UEGSCmd
{
	public long	TargetId;

	public UEGSC2SEngaged()
		: base( 135)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.TargetId);
		return _os_;
	}
}

public class UEGSC2SSelectWedding : global::UEGSCmd
{
	public int	flag;
	public int	type;
	public int	index;

	public UEGSC2SSelectWedding()
		: base( 136)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.flag);
		_os_.marshal(this.type);
		_os_.marshal(this.index);
		return _os_;
	}
}

public class UEGSC2SGetMarried : global::UEGSCmd
{
	public long	spouseId;

	public UEGSC2SGetMarried()
		: base( 137)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.spouseId);
		return _os_;
	}
}

public class UEGSC2SSendInvitation : global::UEGSCmd
{
	public byte	isFirst;
	public byte	wedding_index;
	public uint	len;
	public byte[]	content;

	public UEGSC2SSendInvitation()
		: base( 138)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.isFirst);
		_os_.marshal(this.wedding_index);
		_os_.marshal(this.len);
		// Unlike the mail and auction commands, content goes out through a single call to the
		// byte-array overload rather than a per-byte loop. len is written separately just before
		// it.
		_os_.marshal(this.content);
		return _os_;
	}
}

public class UEGSC2SRefreshRandomStore : global::UEGSCmd
{
	public int	store_id;

	public UEGSC2SRefreshRandomStore()
		: base( 88)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.store_id);
		return _os_;
	}
}

public class UEGSC2SGOTOCouple : global::UEGSCmd
{
	public UEGSC2SGOTOCouple()
		: base( 139)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SDuelRequest : global::UEGSCmd
{
	public long	target;

	public UEGSC2SDuelRequest()
		: base( 89)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.target);
		return _os_;
	}
}

public class UEGSC2SDuelReply : global::UEGSCmd
{
	public long	target;
	public int	reply;

	public UEGSC2SDuelReply()
		: base( 90)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.target);
		_os_.marshal(this.reply);
		return _os_;
	}
}

public class UEGSC2SOfflineRobot : global::UEGSCmd
{

	/// <summary>
	/// ST_COUNT evaluates to 6, the number of members declared before it.
	/// </summary>
	public enum SKILL_TYPE
	{
		ST_NORMAL = 0,		//	普通攻击
		ST_AOE,			//	群攻
		ST_CONTROL,			//	控制型技能
		ST_DEFENSE,			//	防御型技能
		ST_SMASH,			//	蓄力技能
		ST_SERVANT,			//	随从技能
		ST_COUNT,
	};
	public byte	skills_setting;
	public byte	auto_resurrect;
	public byte	auto_clear_fatigue;

	public UEGSC2SOfflineRobot()
		: base( 91)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// The three settings go out as single bytes in the order they are declared.
		_os_.marshal(this.skills_setting);
		_os_.marshal(this.auto_resurrect);
		_os_.marshal(this.auto_clear_fatigue);
		return _os_;
	}
}

public class UEGSC2SMountEquip : global::UEGSCmd
{
	public int	mountid;
	public byte	location;
	public short	index;
	public int	slot;

	public UEGSC2SMountEquip()
		: base( 140)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.mountid);
		_os_.marshal(this.location);
		_os_.marshal(this.index);
		// slot is an int here, while the gem commands use a byte slot.
		_os_.marshal(this.slot);
		return _os_;
	}
}

public class UEGSC2SMountUnloadEquip : global::UEGSCmd
{
	public int	mountid;
	public int	slot;

	public UEGSC2SMountUnloadEquip()
		: base( 141)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.mountid);
		_os_.marshal(this.slot);
		return _os_;
	}
}

public class UEGSC2SMountEquipEmpower : global::UEGSCmd
{
	public byte	location;
	public int	num;
	public ushort[]	slot;

	public UEGSC2SMountEquipEmpower()
		: base( 142)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.location);
		// num is written as set, and the loop sends every element of slot as a ushort, so slot
		// must be non-null.
		_os_.marshal(this.num);
		for (int i = 0; i < this.slot.Length; i++)
		{
			_os_.marshal(this.slot[i]);
		}
		return _os_;
	}
}

public class UEGSC2SMountEquipUpgrade : global::UEGSCmd
{
	public int	mountid;
	public int	slot;

	public UEGSC2SMountEquipUpgrade()
		: base( 143)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.mountid);
		_os_.marshal(this.slot);
		return _os_;
	}
}

public class UEGSC2SGainLeagueSkillItem : global::UEGSCmd
{
	public UEGSC2SGainLeagueSkillItem()
		: base( 144)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SGetLeagueSkillItemInfo : global::UEGSCmd
{
	public UEGSC2SGetLeagueSkillItemInfo()
		: base( 145)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SGetCampInfo : global::UEGSCmd
{
	public UEGSC2SGetCampInfo()
		: base( 146)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SGetCampWarProgress : global::UEGSCmd
{
	public UEGSC2SGetCampWarProgress()
		: base( 147)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SBindRideInvite : global::UEGSCmd
{
	public long	who;

	public UEGSC2SBindRideInvite()
		: base( 148)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.who);
		return _os_;
	}
}

public class UEGSC2SBindRideInviteReply : global::UEGSCmd
{
	public long	who;
	/// <summary>
	/// param follows the long who. The apply reply further down uses the same layout.
	/// </summary>
	public int	param;

	public UEGSC2SBindRideInviteReply()
		: base( 149)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.who);
		_os_.marshal(this.param);
		return _os_;
	}
}

public class UEGSC2SBindRideApply : global::UEGSCmd
{
	public long	who;

	public UEGSC2SBindRideApply()
		: base( 151)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.who);
		return _os_;
	}
}

public class UEGSC2SBindRideApplyReply : global::UEGSCmd
{
	public long	who;
	public int	param;

	public UEGSC2SBindRideApplyReply()
		: base( 152)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.who);
		_os_.marshal(this.param);
		return _os_;
	}
}

public class UEGSC2SBindRideCancle : global::UEGSCmd
{
	public UEGSC2SBindRideCancle()
		: base( 153)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SGetCampReward : global::UEGSCmd
{
	public byte	level;

	public UEGSC2SGetCampReward()
		: base( 150)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.level);
		return _os_;
	}
}

public class UEGSC2SEnterHome : global::UEGSCmd
{
	public long	owner_id;

	public UEGSC2SEnterHome()
		: base( 154)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.owner_id);
		return _os_;
	}
}

public class UEGSC2SHomeAuction : global::UEGSCmd
{
	public int	world_id;
	public int	house_id;
	/// <summary>
	/// The three ints are written in the order world_id, house_id, price.
	/// </summary>
	public int	price;

	public UEGSC2SHomeAuction()
		: base( 157)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.world_id);
		_os_.marshal(this.house_id);
		_os_.marshal(this.price);
		return _os_;
	}
}

public class UEGSC2SSelectTarget : global::UEGSCmd
{
	public long	id;

	public UEGSC2SSelectTarget()
		: base( 197)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.id);
		return _os_;
	}
}

public class UEGSC2SUnselect : global::UEGSCmd
{
	public UEGSC2SUnselect()
		: base( 198)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SGatherMatter : global::UEGSCmd
{
	public long	mid;
	public uint	task_id;
	public uint	task_id2;

	public UEGSC2SGatherMatter()
		: base( 199)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// The long mid comes first, then the two uint task ids.
		_os_.marshal(this.mid);
		_os_.marshal(this.task_id);
		_os_.marshal(this.task_id2);
		return _os_;
	}
}

public class UEGSC2SGetAllData : global::UEGSCmd
{
	public byte	get_pack;
	public byte	get_equip;
	public byte	get_task;

	public UEGSC2SGetAllData()
		: base( 200)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// The three single-byte flags are written in the order pack, equip, task.
		_os_.marshal(this.get_pack);
		_os_.marshal(this.get_equip);
		_os_.marshal(this.get_task);
		return _os_;
	}
}

public class UEGSC2SGetElsePlayerEquip : global::UEGSCmd
{
	public short	count;
	public long[]	ids;

	public UEGSC2SGetElsePlayerEquip()
		: base( 201)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.count);
		// The loop runs on count, so ids must hold at least count entries. A count of 0 or less
		// sends only the count.
		for (int i = 0; i < this.count; i++)
		{
			_os_.marshal(this.ids[i]);
		}
		return _os_;
	}
}

public class UEGSC2SLearnSkill : global::UEGSCmd
{
	public int	skill_id;
	public byte	is_rune;
	public byte	is_league;

	public UEGSC2SLearnSkill()
		: base( 202)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.skill_id);
		// skill_id is an int, followed by the two single-byte flags.
		_os_.marshal(this.is_rune);
		_os_.marshal(this.is_league);
		return _os_;
	}
}

public class UEGSC2SLeaveInstance : global::UEGSCmd
{
	public UEGSC2SLeaveInstance()
		: base( 203)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SPathMoveCheckPoint : global::UEGSCmd
{
	public int	index;

	public UEGSC2SPathMoveCheckPoint()
		: base( 204)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.index);
		return _os_;
	}
}

public class UEGSC2SPathMoveSegEnd : global::UEGSCmd
{
	public uint	path_tid;
	public int	index;

	public UEGSC2SPathMoveSegEnd()
		: base( 205)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// path_tid is a uint, while index is an int.
		_os_.marshal(this.path_tid);
		_os_.marshal(this.index);
		return _os_;
	}
}

public class UEGSC2SPlayerEquipDetail : global::UEGSCmd
{
	public long	id;

	public UEGSC2SPlayerEquipDetail()
		: base( 206)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.id);
		return _os_;
	}
}

public class UEGSC2SResetInstanceTimes : global::UEGSCmd
{
	public uint	instance_id;

	public UEGSC2SResetInstanceTimes()
		: base( 207)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.instance_id);
		return _os_;
	}
}

public class UEGSC2SCreateInstance : global::UEGSCmd
{
	public uint	instance_id;

	public UEGSC2SCreateInstance()
		: base( 208)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.instance_id);
		return _os_;
	}
}

public class UEGSC2SCureFriendPlayer : global::UEGSCmd
{
	public long	id;

	public UEGSC2SCureFriendPlayer()
		: base( 209)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.id);
		return _os_;
	}
}

public class UEGSC2SBindPlayerInvite : global::UEGSCmd
{
	public long	who;

	public UEGSC2SBindPlayerInvite()
		: base( 210)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.who);
		return _os_;
	}
}

public class UEGSC2SBindPlayerCancel : global::UEGSCmd
{
	public UEGSC2SBindPlayerCancel()
		: base( 211)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

public class UEGSC2SUnlockSkill : global::UEGSCmd
{
	public int	skill_id;

	public UEGSC2SUnlockSkill()
		: base( 212)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.skill_id);
		return _os_;
	}
}

public class UEGSC2SReinforce : global::UEGSCmd
{
	/// <summary>
	/// index is a ushort and is written before the int tid.
	/// </summary>
	public ushort	index;
	public int	tid;

	public UEGSC2SReinforce()
		: base( 213)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.index);
		_os_.marshal(this.tid);
		return _os_;
	}
}

public class UEGSC2SRessurect : global::UEGSCmd
{
	public int	type;

	public UEGSC2SRessurect()
		: base( 214)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// type is written as a full int, unlike the byte type field in UEGSC2SGainCompensateExp.
		_os_.marshal(this.type);
		return _os_;
	}
}

public class UEGSC2STaskNotify : global::UEGSCmd
{
	public int	type;
	public uint	task_id;

	public UEGSC2STaskNotify()
		: base( 215)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.type);
		// The int type is written before the uint task_id.
		_os_.marshal(this.task_id);
		return _os_;
	}
}

public class UEGSC2STransport : global::UEGSCmd
{
	public int	world_id;
	public int	pos_id;

	public UEGSC2STransport()
		: base( 216)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		_os_.marshal(this.world_id);
		// Both ids are ints, with world_id written first.
		_os_.marshal(this.pos_id);
		return _os_;
	}
}

public class UEGSC2SBindPlayerInviteReply : global::UEGSCmd
{
	public long	inviter;
	public int	param;

	public UEGSC2SBindPlayerInviteReply()
		: base( 217)
	{
	}
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE _os_ = base.Marshal();
		// The long inviter is written before the int param, the same order the bind-ride replies
		// use.
		_os_.marshal(this.inviter);
		_os_.marshal(this.param);
		return _os_;
	}
}
