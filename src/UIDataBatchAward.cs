/// <summary>
/// Holds a batch award row: a name, an icon path id, sixteen award slots of id, mount and prof
/// integers, and a trailing description. ReadData reads 51 values after the base fields and always
/// returns true.
/// </summary>
public class UIDataBatchAward : UIDataBase
{
	//batchAward
	public string name;
	public int ico_path_id;
	/// <summary>
	/// Each numbered slot is three integers, and slot n's id, mount and prof sit next to each other
	/// in the stream.
	/// </summary>
	public int award_id1;
	public int award_mount1;
	public int award_prof1;
	public int award_id2;
	public int award_mount2;
	public int award_prof2;
	public int award_id3;
	public int award_mount3;
	public int award_prof3;
	public int award_id4;
	public int award_mount4;
	public int award_prof4;
	public int award_id5;
	public int award_mount5;
	public int award_prof5;
	public int award_id6;
	public int award_mount6;
	public int award_prof6;
	public int award_id7;
	public int award_mount7;
	public int award_prof7;
	public int award_id8;
	public int award_mount8;
	public int award_prof8;
	public int award_id9;
	public int award_mount9;
	public int award_prof9;
	public int award_id10;
	public int award_mount10;
	public int award_prof10;
	public int award_id11;
	public int award_mount11;
	public int award_prof11;
	public int award_id12;
	public int award_mount12;
	public int award_prof12;
	public int award_id13;
	public int award_mount13;
	public int award_prof13;
	public int award_id14;
	public int award_mount14;
	public int award_prof14;
	public int award_id15;
	public int award_mount15;
	public int award_prof15;
	public int award_id16;
	public int award_mount16;
	public int award_prof16;
	public string desc;

	public UIDataBatchAward()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		// ico_path_id is a plain integer read right after name and before the first slot.
		ico_path_id = ReadInt();
		
		// Reads go slot by slot: id1, mount1, prof1, then id2 and so on up to slot 16. A
		// seventeenth slot needs three reads inserted before desc, or desc picks up the wrong
		// value.
		award_id1 = ReadInt();
		
		award_mount1 = ReadInt();
		
		award_prof1 = ReadInt();
		
		award_id2 = ReadInt();
		
		award_mount2 = ReadInt();
		
		award_prof2 = ReadInt();
		
		award_id3 = ReadInt();
		
		award_mount3 = ReadInt();
		
		award_prof3 = ReadInt();
		
		award_id4 = ReadInt();
		
		award_mount4 = ReadInt();
		
		award_prof4 = ReadInt();
		
		award_id5 = ReadInt();
		
		award_mount5 = ReadInt();
		
		award_prof5 = ReadInt();
		
		award_id6 = ReadInt();
		
		award_mount6 = ReadInt();
		
		award_prof6 = ReadInt();
		
		award_id7 = ReadInt();
		
		award_mount7 = ReadInt();
		
		award_prof7 = ReadInt();
		
		award_id8 = ReadInt();
		
		award_mount8 = ReadInt();
		
		award_prof8 = ReadInt();
		
		award_id9 = ReadInt();
		
		award_mount9 = ReadInt();
		
		award_prof9 = ReadInt();
		
		award_id10 = ReadInt();
		
		award_mount10 = ReadInt();
		
		award_prof10 = ReadInt();
		
		award_id11 = ReadInt();
		
		award_mount11 = ReadInt();
		
		award_prof11 = ReadInt();
		
		award_id12 = ReadInt();
		
		award_mount12 = ReadInt();
		
		award_prof12 = ReadInt();
		
		award_id13 = ReadInt();
		
		award_mount13 = ReadInt();
		
		award_prof13 = ReadInt();
		
		award_id14 = ReadInt();
		
		award_mount14 = ReadInt();
		
		award_prof14 = ReadInt();
		
		award_id15 = ReadInt();
		
		award_mount15 = ReadInt();
		
		award_prof15 = ReadInt();
		
		award_id16 = ReadInt();
		
		award_mount16 = ReadInt();
		
		award_prof16 = ReadInt();
		
		// desc is read through ReadString, unlike name, which uses ReadStringByID.
		desc = ReadString();
		
		return true;
	}

}
