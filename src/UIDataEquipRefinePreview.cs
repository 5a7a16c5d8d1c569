/// <summary>
/// 装备锻造属性预览表
/// </summary>
public class UIDataEquipRefinePreview : UIDataBase
{
	/// <summary>
	/// 属性组 max_length = 28
	/// </summary>
	public string[] props;
	/// <summary>
	/// 技能组 max_length = 12
	/// </summary>
	public string[] skills;
	public string name;

	public UIDataEquipRefinePreview()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadString();
		
		// Always reads exactly 28 property entries and then 12 skill entries, each through
		// ReadStringByID, whether or not a slot is used, because the counts are fixed by the
		// layout.
		props = new string[28];
		for ( int i = 0; i < props.Length; i++ )
		{
			props[i] = ReadStringByID();
		}
		
		skills = new string[12];
		for ( int i = 0; i < skills.Length; i++ )
		{
			skills[i] = ReadStringByID();
		}
		
		return true;
	}

	/// <summary>
	/// Returns a new list of the non-empty props in their original order, skipping null and empty
	/// slots. For props "a", "", "b" the result is "a", "b". Returns an empty list when props is
	/// null, as it is before ReadData runs.
	/// </summary>
	public System.Collections.Generic.List<string> GetProps()
	{
		System.Collections.Generic.List<string> retList = new System.Collections.Generic.List<string>();
		if (props != null)
		{
			for ( int i = 0; i < props.Length; ++i )
			{
				if (!string.IsNullOrEmpty(props[i]))
				{
                    retList.Add(props[i]);
				}
			}
		}
		
		return retList;
	}
	
	/// <summary>
	/// Same filtering as GetProps, applied to skills.
	/// </summary>
	public System.Collections.Generic.List<string> GetSkills()
	{
        System.Collections.Generic.List<string> retList = new System.Collections.Generic.List<string>();
		if (skills != null)
		{
			for ( int i = 0; i < skills.Length; ++i )
			{
				if (!string.IsNullOrEmpty(skills[i]))	
				{
                    retList.Add(skills[i]);
				}
			}
		}
		
		return retList;
	}
}
