/// <summary>
/// Achievement row: one achievement task in its category and sub-category (names and icons).
/// </summary>
public class UIDataAchievement : UIDataBase
{
	//achievement
	public int category;
	public string categoryName;
	public string categoryIcon;
	public int subCategory;
	public string subCategoryName;
	public string subCategoryIcon;
	public int taskID;

	public UIDataAchievement()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		category = ReadInt();
		
		categoryName = ReadStringByID();
		
		categoryIcon = ReadString();
		
		subCategory = ReadInt();
		
		subCategoryName = ReadStringByID();
		
		subCategoryIcon = ReadString();
		
		taskID = ReadInt();
		
		return true;
	}

}
