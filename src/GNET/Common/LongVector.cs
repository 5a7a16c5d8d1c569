/*
 * Holds a growable list of longs that marshals into the big-endian stream; Clone copies the values
 * into a new, independent list.
 */
using System.Collections.Generic;
using GNET.Rpcdata;

namespace GNET.Common
{
	/// <summary>
	/// A list of long values, marshalled as a compact uint count then each value.
	/// </summary>
	public class LongVector : MarshalData
	{
		private List<long> mList = new List<long>();

		public int Count
		{
			get { return mList.Count; }
		}

		public long this[int index]
		{
			get { return mList[index]; }
			set { mList[index] = value; }
		}

		public void Add(long value)
		{
			mList.Add(value);
		}

		public void AddRange(IEnumerable<long> values)
		{
			mList.AddRange(values);
		}

		public override object Clone()
		{
			LongVector v = new LongVector();
			v.mList.AddRange(mList);
			return v;
		}

		/// <summary>
		/// Each value takes 8 bytes with the high half first, so [5] becomes 01 followed by 00 00
		/// 00 00 00 00 00 05.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.compact_uint32((uint)mList.Count);
			for (int i = 0; i < mList.Count; i++)
			{
				os.marshal(mList[i]);
			}
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			// Clearing first lets a reused instance hold only the values just read.
			mList.Clear();
			int n = (int)os.uncompact_uint32();
			for (int i = 0; i < n; i++)
			{
				mList.Add(os.unmarshal_long());
			}
			return os;
		}
	}
}
