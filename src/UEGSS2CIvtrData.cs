using System.Collections.Generic;
using GNET.Common;

/// <summary>
/// The whole content of one host pack (UEHostPackSet.ResetPack): where is the IVTR_TYPE, then
/// its size and each slot in order: a tid (0 empty), and for an item its expire date, count, bind
/// state and detail data (int32 length, then the bytes UEIvtrItem.SetItemInfo reads).
/// </summary>
public class UEGSS2CIvtrData : UEGSCmd
{
	public byte where;
	public int size;
	public List<UEIvtrItem> items = new List<UEIvtrItem>();

	public UEGSS2CIvtrData()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_IVTR_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		where = os.unmarshal_byte();
		size = os.unmarshal_int();
		items.Clear();
		for (int i = 0; i < size; i++)
		{
			uint tid = os.unmarshal_uint();
			if (tid == 0)
			{
				items.Add(null);
				continue;
			}
			uint expire = os.unmarshal_uint();
			int count = os.unmarshal_int();
			uint bindState = os.unmarshal_uint();
			byte[] detail = os.unmarshal_bytes();
			UEIvtrItem item = UEIvtrItem.CreateItem(tid, expire, count, detail.Length > 0 ? detail : null);
			if (item != null)
			{
				item.BindState = bindState;
			}
			items.Add(item);
		}
	}
}
