using System;
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// Base of every record carried inside a protocol; marshal and unmarshal keep the field order.
	/// </summary>
	public abstract class MarshalData : ICloneable
	{
		public abstract object Clone();

		public abstract OctetsStream marshal(OctetsStream os);

		public abstract OctetsStream unmarshal(OctetsStream os);
	}
}
