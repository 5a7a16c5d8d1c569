using System.IO;

/// <summary>
/// Base of every record DataMan hands out. The container supplies id and name; load_data reads
/// the record's own fields from its bytes.
/// </summary>
public class DATA_BASE
{
	public uint id;
	public string name = "";
	// The DataMan that loaded this record, for records that look up names while loading.
	public DataMan dataman;

	public virtual void load_data(BinaryReader br)
	{
		// A record type with no fields of its own reads nothing.
	}
}
