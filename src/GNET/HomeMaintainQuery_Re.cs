/*
 * Reply 1538 carrying seven int fields: retcode, uclient_sid, time, money, statu,
 * next_maintain_money and takeback_time. All are value types starting at 0, so Clone is a plain
 * field copy. Marshal and unmarshal must list them in the same order, because every field has the
 * same int type and a swap would not show up as a type mismatch when reading.
 */
namespace GNET
{

	
	/// <summary>
	/// HOME维护查询结果
	/// </summary>
	public class HomeMaintainQuery_Re : Protocol
	{
		/// <summary>
		/// HOME维护查询结果
		/// </summary>
		public const int PROTOCOL_TYPE = 1538;

		public int retcode;
		public int uclient_sid;
		/// <summary>
		/// uclient_sid is an int in this class, not the uint used by GetTempFriends_Re.
		/// </summary>
		public int time;
		public int money;
		public int statu;
		public int next_maintain_money;
		public int takeback_time;

		public HomeMaintainQuery_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			uclient_sid = 0;
			time = 0;
			money = 0;
			statu = 0;
			next_maintain_money = 0;
			takeback_time = 0;
		}

		public override object Clone()
		{
			return new HomeMaintainQuery_Re(){retcode = retcode,uclient_sid = uclient_sid,time = time,money = money,statu = statu,next_maintain_money = next_maintain_money,takeback_time = takeback_time,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(uclient_sid);
			os.marshal(time);
			os.marshal(money);
			os.marshal(statu);
			os.marshal(next_maintain_money);
			os.marshal(takeback_time);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref time);
			os.unmarshal(ref money);
			os.unmarshal(ref statu);
			os.unmarshal(ref next_maintain_money);
			os.unmarshal(ref takeback_time);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
