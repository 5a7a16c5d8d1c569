// Slots of the worn equipment, as UEIvtrDef.EQUIP_*; bit i of an equip mask stands for slot i
public enum EQUIPMENT_SLOT
{
    INVALID = -1,
    WEAPON = 0,
    HELMET,
    SHOULDER,
    WRIST,
    BREAST,
    BELT,
    PANTS,
    SHOES,
    NECKLACE,
    RING,
}
