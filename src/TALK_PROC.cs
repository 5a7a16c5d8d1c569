using System.IO;

/// <summary>
/// One step of a scripted dialogue (ID_SPACE_TALK): who speaks on which side, the talk text ids
/// and the step that follows.
/// </summary>
public class TALK_PROC : DATA_BASE
{
	public enum ModelDirType
	{
		LEFT = 0,
		RIGHT = 1,
	}

	public uint id_talk;			// the talk this step belongs to
	public ModelDirType modelDir;
	public int modelID;				// path id of the speaker's model
	public uint text_name;			// talk text id of the speaker's name
	public uint text;				// talk text id of the line
	public uint nextDialogID;		// 0 at the last step

	public override void load_data(BinaryReader br)
	{
		id_talk = br.ReadUInt32();
		modelDir = (ModelDirType)br.ReadInt32();
		modelID = br.ReadInt32();
		text_name = br.ReadUInt32();
		text = br.ReadUInt32();
		nextDialogID = br.ReadUInt32();
	}
}
