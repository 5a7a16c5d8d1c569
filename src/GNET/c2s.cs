/*
 * Defines client–server protocol messages, each a Protocol subclass identified by the
 * PROTOCOL_TYPE number it hands to the base constructor. Every class follows one pattern. The
 * constructor zeroes scalars and allocates each composite field, and Clone builds a new instance,
 * copying scalars and cloning composite fields. marshal writes the fields to an OctetsStream in a
 * fixed order, and unmarshal reads them back in that same order. SizePolicy accepts a size only up
 * to a per-message cap of 128, 256 or 512, and the *_Re classes carry a retcode alongside the data
 * they return.
 */
namespace GNET
{
	/// <summary>
	/// 添加好友
	/// </summary> 
	public class AddFriend : Protocol
	{
		/// <summary>
		/// Each class in this document passes a different number (801, 802, 803, 814, 815, 943,
		/// 944, 152, 401), so this value is what tells the messages apart.
		/// </summary>
		public const int PROTOCOL_TYPE = 801;

		public long src_roleid;  // 主动方的角色ID
		public long dst_roleid;  // 被动方的角色ID
		public uint uclient_sid; // 客户端网络会话ID
		/// <summary>
		/// name is an Octets object rather than a string; the constructor allocates it because
		/// unmarshal is handed the object itself, not a ref, and fills that instance.
		/// </summary>
		public Common.Octets name;     // 主动方的角色名

		public AddFriend() : base(PROTOCOL_TYPE)
		{
			src_roleid = 0;
			dst_roleid = 0;
			uclient_sid = 0;
			name = new Common.Octets();
		}

		public override object Clone()
		{
			AddFriend instance	= new AddFriend();
			instance.src_roleid = src_roleid;
			instance.dst_roleid = dst_roleid;
			instance.uclient_sid = uclient_sid;
			// Composite fields go through their own Clone instead of a plain reference assignment,
			// while the scalar fields are copied directly.
			instance.name = (Common.Octets)name.Clone();
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			// Fields are written as src_roleid, dst_roleid, uclient_sid, name; only values go on
			// the stream, not names, so marshal and unmarshal must change together or every later
			// field shifts.
			return os.marshal(src_roleid).marshal(dst_roleid).marshal(uclient_sid).marshal(name);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			// Scalars are read through ref so the stream can assign them; name is passed as the
			// existing object to be filled.
			return os.unmarshal(ref src_roleid).unmarshal(ref dst_roleid).unmarshal(ref uclient_sid).unmarshal(name);
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts sizes up to 256 inclusive: 256 passes, 257 fails.
			return size <= 256;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// 添加好友返回
	/// </summary> 
	public class AddFriend_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 802;

		/// <summary>
		/// retcode is an int here but a uint in AgreeJoinLeague_Re; the declared type picks which
		/// marshal overload runs, so changing it changes what is written.
		/// </summary>
		public int retcode;
		public long src_roleid;
		public uint uclient_sid;
		/// <summary>
		/// friendinfo is marshalled after all the scalars, so its encoding sits at the end of the
		/// message.
		/// </summary>
		public Rpcdata.FriendInfo friendinfo;

		public AddFriend_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			src_roleid = 0;
			uclient_sid = 0;
			friendinfo = new Rpcdata.FriendInfo();
		}

		public override object Clone()
		{
			AddFriend_Re instance	= new AddFriend_Re();
			instance.retcode = retcode;
			instance.src_roleid = src_roleid;
			instance.uclient_sid = uclient_sid;
			instance.friendinfo = (Rpcdata.FriendInfo)friendinfo.Clone();
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			// Order is retcode, src_roleid, uclient_sid, friendinfo; unmarshal mirrors it exactly.
			return os.marshal(retcode).marshal(src_roleid).marshal(uclient_sid).marshal(friendinfo);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(ref retcode).unmarshal(ref src_roleid).unmarshal(ref uclient_sid).unmarshal(friendinfo);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// 被动方回复是否同意添加好友
	/// </summary> 
	public class AddFriendResponse : Protocol
	{
		public const int PROTOCOL_TYPE = 803;

		public long src_roleid;
		public long dst_roleid;
		public uint uclient_sid;

		public AddFriendResponse() : base(PROTOCOL_TYPE)
		{
			src_roleid = 0;
			dst_roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			AddFriendResponse instance	= new AddFriendResponse();
			instance.src_roleid = src_roleid;
			instance.dst_roleid = dst_roleid;
			instance.uclient_sid = uclient_sid;
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			// Same three fields in the same order as AddToBlackList, with the same 256 cap, so the
			// two messages differ only by PROTOCOL_TYPE.
			return os.marshal(src_roleid).marshal(dst_roleid).marshal(uclient_sid);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(ref src_roleid).unmarshal(ref dst_roleid).unmarshal(ref uclient_sid);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// 拉黑玩家
	/// </summary> 
	public class AddToBlackList : Protocol
	{
		public const int PROTOCOL_TYPE = 814;

		public long src_roleid;
		public long dst_roleid;
		public uint uclient_sid;

		public AddToBlackList() : base(PROTOCOL_TYPE)
		{
			src_roleid = 0;
			dst_roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			AddToBlackList instance	= new AddToBlackList();
			instance.src_roleid = src_roleid;
			instance.dst_roleid = dst_roleid;
			instance.uclient_sid = uclient_sid;
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			return os.marshal(src_roleid).marshal(dst_roleid).marshal(uclient_sid);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(ref src_roleid).unmarshal(ref dst_roleid).unmarshal(ref uclient_sid);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// Unlike AddFriend_Re it carries no role id; the entry itself travels in blackinfo after
	/// retcode and uclient_sid.
	/// </summary>
	public class AddToBlackList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 815;

		public int retcode;
		public uint uclient_sid;
		public Rpcdata.BlackInfo blackinfo;

		public AddToBlackList_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			uclient_sid = 0;
			blackinfo = new Rpcdata.BlackInfo();
		}

		public override object Clone()
		{
			AddToBlackList_Re instance	= new AddToBlackList_Re();
			instance.retcode = retcode;
			instance.uclient_sid = uclient_sid;
			instance.blackinfo = (Rpcdata.BlackInfo)blackinfo.Clone();
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			return os.marshal(retcode).marshal(uclient_sid).marshal(blackinfo);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(ref retcode).unmarshal(ref uclient_sid).unmarshal(blackinfo);
		}

		internal override bool SizePolicy(int size)
		{
			// The cap is 512 here, double the 256 of the other friend and blacklist messages and
			// the largest in this file.
			return size <= 512;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// 会盟成员请求回复
	/// </summary> 
	public class AgreeJoinLeague : Protocol
	{
		public const int PROTOCOL_TYPE = 943;

		public long roleid;
		public uint uclient_sid;
		public long league_id;
		public long inviter_id;
		/// <summary>
		/// agree is a single unsigned byte and is the last field written and read.
		/// </summary>
		public byte agree;

		public AgreeJoinLeague() : base(PROTOCOL_TYPE)
		{
			roleid = 0;
			uclient_sid = 0;
			league_id = 0;
			inviter_id = 0;
			agree = 0;
		}

		public override object Clone()
		{
			AgreeJoinLeague instance	= new AgreeJoinLeague();
			instance.roleid = roleid;
			instance.uclient_sid = uclient_sid;
			instance.league_id = league_id;
			instance.inviter_id = inviter_id;
			instance.agree = agree;
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			// Order is roleid, uclient_sid, league_id, inviter_id, agree; unmarshal reads the same
			// sequence.
			return os.marshal(roleid).marshal(uclient_sid).marshal(league_id).marshal(inviter_id).marshal(agree);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(ref roleid).unmarshal(ref uclient_sid).unmarshal(ref league_id).unmarshal(ref inviter_id).unmarshal(ref agree);
		}

		internal override bool SizePolicy(int size)
		{
			// League messages use the smallest cap in this file, 128.
			return size <= 128;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// 成员请求回复
	/// </summary> 
	public class AgreeJoinLeague_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 944;

		/// <summary>
		/// retcode is a uint here, so it goes through the unsigned marshal overload, unlike the int
		/// retcode in AddFriend_Re.
		/// </summary>
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public byte agree;

		public AgreeJoinLeague_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			agree = 0;
		}

		public override object Clone()
		{
			AgreeJoinLeague_Re instance	= new AgreeJoinLeague_Re();
			instance.retcode = retcode;
			instance.roleid = roleid;
			instance.uclient_sid = uclient_sid;
			instance.agree = agree;
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			return os.marshal(retcode).marshal(roleid).marshal(uclient_sid).marshal(agree);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(ref retcode).unmarshal(ref roleid).unmarshal(ref uclient_sid).unmarshal(ref agree);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 128;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// Account 协议
	/// </summary> 
	public class AnnounceForbidInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 152;

		public Common.Octets account_id;
		public uint uclient_sid;
		public Rpcdata.RoleForbid forbid;
		/// <summary>
		/// disconnect is an sbyte, a signed single byte, unlike the unsigned agree byte in the
		/// league messages.
		/// </summary>
		public sbyte disconnect;

		public AnnounceForbidInfo() : base(PROTOCOL_TYPE)
		{
			account_id = new Common.Octets();
			uclient_sid = 0;
			forbid = new Rpcdata.RoleForbid();
			disconnect = 0;
		}

		public override object Clone()
		{
			AnnounceForbidInfo instance	= new AnnounceForbidInfo();
			instance.account_id = (Common.Octets)account_id.Clone();
			instance.uclient_sid = uclient_sid;
			instance.forbid = (Rpcdata.RoleForbid)forbid.Clone();
			instance.disconnect = disconnect;
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			// account_id comes first here, ahead of uclient_sid, while the role-based messages
			// lead with a role id.
			return os.marshal(account_id).marshal(uclient_sid).marshal(forbid).marshal(disconnect);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(account_id).unmarshal(ref uclient_sid).unmarshal(forbid).unmarshal(ref disconnect);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
namespace GNET
{
	/// <summary>
	/// 收到新邮件
	/// </summary> 
	public class AnnounceNewMail : Protocol
	{
		public const int PROTOCOL_TYPE = 401;

		public long roleid;
		public uint uclient_sid;
		public int unread_count;
		/// <summary>
		/// mail_ids is a vector of ushort values; the constructor allocates it so unmarshal can
		/// fill it in place, and Clone copies it through its own Clone.
		/// </summary>
		public Common.UShortVector mail_ids;

		public AnnounceNewMail() : base(PROTOCOL_TYPE)
		{
			roleid = 0;
			uclient_sid = 0;
			unread_count = 0;
			mail_ids = new Common.UShortVector();
		}

		public override object Clone()
		{
			AnnounceNewMail instance	= new AnnounceNewMail();
			instance.roleid = roleid;
			instance.uclient_sid = uclient_sid;
			instance.unread_count = unread_count;
			instance.mail_ids = (Common.UShortVector)mail_ids.Clone();
			return instance;
		}

		public override Common.OctetsStream marshal(Common.OctetsStream os)
		{
			return os.marshal(roleid).marshal(uclient_sid).marshal(unread_count).marshal(mail_ids);
		}

		public override Common.OctetsStream unmarshal(Common.OctetsStream os)
		{
			return os.unmarshal(ref roleid).unmarshal(ref uclient_sid).unmarshal(ref unread_count).unmarshal(mail_ids);
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts sizes up to 128 inclusive; the mail_ids vector counts toward that total.
			return size <= 128;
		}
	}
}
