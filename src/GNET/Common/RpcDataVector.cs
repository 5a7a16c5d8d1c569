/*
 * Holds a generic list of records that marshals as a compact count followed by each record's own
 * marshal output. T needs a public parameterless constructor, because unmarshal builds each
 * element with new T() and then lets it read itself. The class is enumerable, so foreach works
 * directly over the records.
 */
using System.Collections;
using System.Collections.Generic;
using GNET.Rpcdata;

namespace GNET.Common
{
	/// <summary>
	/// A list of records, marshalled as a compact uint count then each record.
	/// </summary>
	public class RpcDataVector<T> : MarshalData, IEnumerable<T> where T : MarshalData, new()
	{
		private List<T> mList = new List<T>();

		public int Count
		{
			get { return mList.Count; }
		}

		public T this[int index]
		{
			get { return mList[index]; }
			set { mList[index] = value; }
		}

		public void Add(T item)
		{
			mList.Add(item);
		}

		public bool Remove(T item)
		{
			return mList.Remove(item);
		}

		public void Clear()
		{
			mList.Clear();
		}

		public void Sort(IComparer comparer)
		{
			// Wraps the non-generic comparer so List.Sort can use it; the comparer receives the T
			// values.
			mList.Sort(delegate(T a, T b) { return comparer.Compare(a, b); });
		}

		public IEnumerator<T> GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		public override object Clone()
		{
			RpcDataVector<T> v = new RpcDataVector<T>();
			for (int i = 0; i < mList.Count; i++)
			{
				// Each element is cloned, so the copy shares no records with the original.
				v.mList.Add((T)mList[i].Clone());
			}
			return v;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.compact_uint32((uint)mList.Count);
			for (int i = 0; i < mList.Count; i++)
			{
				mList[i].marshal(os);
			}
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			// Clears first so a reused vector holds only what was just read.
			mList.Clear();
			int n = (int)os.uncompact_uint32();
			for (int i = 0; i < n; i++)
			{
				T item = new T();
				item.unmarshal(os);
				mList.Add(item);
			}
			return os;
		}
	}
}
