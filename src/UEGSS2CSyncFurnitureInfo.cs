/*
 * Parses a home's furniture state in this order: owner id and name, landmark and home tids,
 * gender, a count-prefixed list of placed furniture with preview ids, a count-prefixed list of
 * maids, then one more maid record. Furniture_Info is the six-int base layout. The subclass adds
 * one int, and the put reply reads the base alone.
 */
using GNET;
using GNET.Common;

public class UEGSS2CSyncFurnitureInfo : UEGSCmd
{
	public class Furniture_Info
	{
		public int statu;
		public int tid;
		public int index;
		public int dir;
		public int cellX;
		public int cellZ;

		/// <summary>
		/// Virtual so that an instance of the subclass reads these six ints first and then its own
		/// extra field.
		/// </summary>
		public virtual void UnMarshal(OctetsStreamLE os)
		{
			statu = os.unmarshal_int();
			tid = os.unmarshal_int();
			index = os.unmarshal_int();
			dir = os.unmarshal_int();
			cellX = os.unmarshal_int();
			cellZ = os.unmarshal_int();
		}
	}

	// a placed item with the preview it replaces
	public class Furniture_Info_AddPreViewInfo : Furniture_Info
	{
		public int previewId;

		public override void UnMarshal(OctetsStreamLE os)
		{
			base.UnMarshal(os);
			previewId = os.unmarshal_int();
		}
	}

	public class Maid_Info
	{
		public int tid;
		public int index;

		public void UnMarshal(OctetsStreamLE os)
		{
			tid = os.unmarshal_int();
			index = os.unmarshal_int();
		}
	}

	public long owner_id;
	public string owner_name;
	public int landmark_tid;
	public int home_tid;
	public int gender;
	public Furniture_Info_AddPreViewInfo[] infos;
	public int maid_size;
	public Maid_Info[] maids;
	public Maid_Info _active;

	public UEGSS2CSyncFurnitureInfo()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_FURNITURE_INFO_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		owner_id = os.unmarshal_long();
		owner_name = os.unmarshal_String("Unicode");
		landmark_tid = os.unmarshal_int();
		home_tid = os.unmarshal_int();
		gender = os.unmarshal_int();
		int infos_count = os.unmarshal_int();
		infos = new Furniture_Info_AddPreViewInfo[infos_count];
		for (int i = 0; i < infos_count; i++)
		{
			infos[i] = new Furniture_Info_AddPreViewInfo();
			infos[i].UnMarshal(os);
		}
		maid_size = os.unmarshal_int();
		maids = new Maid_Info[maid_size];
		for (int i = 0; i < maid_size; i++)
		{
			maids[i] = new Maid_Info();
			maids[i].UnMarshal(os);
		}
		// _active is read as a separate record after the list. It is always present in the stream,
		// even when maid_size is 0.
		_active = new Maid_Info();
		_active.UnMarshal(os);
	}
}
