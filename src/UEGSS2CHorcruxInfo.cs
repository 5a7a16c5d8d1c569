/*
 * Decodes an int count of Attr records, then a trailing uint tid. Each Attr reads its id, level, a
 * count-prefixed star byte array and breakPro.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHorcruxInfo : UEGSCmd
{
	public class Attr
	{
		public uint HorcruxID;
		public int HorcruxLevel;
		public byte[] HorcruxStar;
		public int breakPro;

		public void UnMarshal(OctetsStreamLE os)
		{
			HorcruxID = os.unmarshal_uint();
			HorcruxLevel = os.unmarshal_int();
			int HorcruxStar_count = os.unmarshal_int();
			// The star count is per record, so two records with 2 and 5 stars consume 2 and 5
			// bytes respectively before their breakPro.
			HorcruxStar = new byte[HorcruxStar_count];
			for (int i = 0; i < HorcruxStar_count; i++)
			{
				HorcruxStar[i] = os.unmarshal_byte();
			}
			breakPro = os.unmarshal_int();
		}
	}

	public Attr[] attrs;
	public uint tid;

	public UEGSS2CHorcruxInfo()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int attrs_count = os.unmarshal_int();
		attrs = new Attr[attrs_count];
		for (int i = 0; i < attrs_count; i++)
		{
			attrs[i] = new Attr();
			attrs[i].UnMarshal(os);
		}
		tid = os.unmarshal_uint();
	}
}
