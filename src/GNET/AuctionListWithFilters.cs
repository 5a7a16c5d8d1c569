/*
 * Builds one auction search request. marshal writes every field in declaration order and unmarshal
 * reads them in that same order, so a field added or moved must change both chains alike.
 */
using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Client to server: one page of the auction listings that pass the filters (item types, or a
	/// name), in the sort order asked. The answer is AuctionListWithFilters_Re.
	/// </summary>
	public class AuctionListWithFilters : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_LIST_WITH_FILTERS;

		public long roleid;
		public byte search_type;
		public int main_type;
		public int sub_type;
		public int leaf_type;
		public Octets name;
		public byte prior_type;
		public byte price_sort;
		public byte quality_sort;
		public byte level_sort;
		public int begin;

		public AuctionListWithFilters() : base(PROTOCOL_TYPE)
		{
			// Starts empty so marshal can still write name, as a zero count, when no name is
			// searched.
			name = new Octets();
		}

		public override object Clone()
		{
			AuctionListWithFilters o = (AuctionListWithFilters)MemberwiseClone();
			// MemberwiseClone shares name with the original; cloning it gives the copy its own
			// buffer.
			o.name = (Octets)name.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os.marshal(roleid).marshal(search_type).marshal(main_type).marshal(sub_type).marshal(leaf_type).marshal(name)
				.marshal(prior_type).marshal(price_sort).marshal(quality_sort).marshal(level_sort).marshal(begin);
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os.unmarshal(ref roleid).unmarshal(ref search_type).unmarshal(ref main_type).unmarshal(ref sub_type).unmarshal(ref leaf_type).unmarshal(name)
				.unmarshal(ref prior_type).unmarshal(ref price_sort).unmarshal(ref quality_sort).unmarshal(ref level_sort).unmarshal(ref begin);
		}

		internal override bool SizePolicy(int size)
		{
			// A body over 512 bytes fails this check, and a long name counts toward that size.
			return size <= 512;
		}
	}
}
