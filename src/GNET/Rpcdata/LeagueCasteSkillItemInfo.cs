/*
 * Pairs a caste byte with an item count, encoded caste first and count second; both are plain
 * values, so Clone copies them directly.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// League skill items held by a caste.
	/// </summary>
	public class LeagueCasteSkillItemInfo : MarshalData
	{
		public byte caste;
		public int item_count;

		public LeagueCasteSkillItemInfo()
		{
			caste = 0;
			item_count = 0;
		}

		public override object Clone()
		{
			LeagueCasteSkillItemInfo o = new LeagueCasteSkillItemInfo();
			o.caste = caste;
			o.item_count = item_count;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(caste);
			os.marshal(item_count);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref caste);
			os.unmarshal(ref item_count);
			return os;
		}
	}
}
