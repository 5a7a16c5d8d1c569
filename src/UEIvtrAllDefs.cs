using A3D;

public class UEIvtrDef
{
	// define of invalid slot
	public const int INVALID_SLOT = -1;
	
	// INVALID special level
	public const int INVALID_SPECIAL_LVL	= -1;

	// define the different types of EQUIPMENT(optional)
	// be used for Use/Equip etc.
	public const int EQUIP_WEAPON		= 0;
	public const int EQUIP_HELMET		= 1;
	public const int EQUIP_SHOULDER		= 2;
	public const int EQUIP_WRIST		= 3;
	public const int EQUIP_BREAST		= 4;
	public const int EQUIP_BELT		= 5;
	public const int EQUIP_PANTS		= 6;
	public const int EQUIP_SHOES		= 7;
	public const int EQUIP_NECKLACE		= 8;
	public const int EQUIP_RING		= 9;
	public const int EQUIP_NUMBER		= 10;
	public const int EQUIP			= EQUIP_NUMBER;
	
	// MACRO of all type of states
	public const uint STATE_BIND		= 0x00000001;	// item is bound
	public const uint STATE_EQUIP_BIND	= 0x00000002;	// item is required bound once to be used as a equip
	public const uint STATE_PICK_BIND	= 0x00000004;	// item is required bound once picked up

	public static EQUIPMENT_SLOT GetEquipSlot(uint equipmask)
	{
		// Only the low EQUIP_NUMBER bits are tested; a zero mask or one with bits only above bit 9
		// gives EQUIPMENT_SLOT.INVALID.
		for(int i = 0; i < UEIvtrDef.EQUIP_NUMBER; i++)
		{
			// Bit i of the mask stands for equipment slot i, so a mask of 0x00000012 (bits 1 and
			// 4) gives slot 1, the lowest set bit wins.
			uint tmpMask = (uint)1<<i;
			if ( (equipmask&tmpMask) > 0 )
			{
				return (EQUIPMENT_SLOT)i;
			}
		}
		
		return EQUIPMENT_SLOT.INVALID;
	}
}

// define of enhance material class 
public class UEIvtrEnhanceMaterial : UEIvtrItem
{
	public ENHANCE_ITEM_ESSENCE DBEssence { get; set; }
	
	public UEIvtrEnhanceMaterial(UEIvtrEnhanceMaterial ivtrEnhance) : base(ivtrEnhance)
	{
		// The copy shares the same essence reference rather than loading it again from the data
		// tables.
		DBEssence = ivtrEnhance.DBEssence;
	}

	public UEIvtrEnhanceMaterial(uint tid, uint expire) : base(tid, expire)
	{
		ClassID = IVTR_ITEMCLASS.ICID_MATERIAL;
		DATA_TYPE dt;
		// The essence record for tid must exist before the next lines, which read its item_prop
		// and name.
		DBEssence = (ENHANCE_ITEM_ESSENCE)UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt);
		InitItemCommonData(DBEssence.item_prop);
		Name = DBEssence.name;
	}

	public override UEIvtrItem Clone()
	{
		return new UEIvtrEnhanceMaterial(this);
	}
}
