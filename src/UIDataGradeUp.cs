/// <summary>
/// Level unlock row: up to six features (icon and operation id) opened at a level.
/// </summary>
public class UIDataGradeUp : UIDataBase
{
	//gradeUp
	public int level;
	public string imgName0;
	public int operationID0;
	public string imgName1;
	public int operationID1;
	public string imgName2;
	public int operationID2;
	public string imgName3;
	public int operationID3;
	public string imgName4;
	public int operationID4;
	public string imgName5;
	public int operationID5;

	public UIDataGradeUp()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		level = ReadInt();
		
		imgName0 = ReadString();
		
		operationID0 = ReadInt();
		
		imgName1 = ReadString();
		
		operationID1 = ReadInt();
		
		imgName2 = ReadString();
		
		operationID2 = ReadInt();
		
		imgName3 = ReadString();
		
		operationID3 = ReadInt();
		
		imgName4 = ReadString();
		
		operationID4 = ReadInt();
		
		imgName5 = ReadString();
		
		operationID5 = ReadInt();
		
		return true;
	}

}
