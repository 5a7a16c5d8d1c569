/// <summary>
/// The five elements, the index into a player's per-element property arrays.
/// </summary>
public enum Element_Type
{
	ELEMENT_TYPE_WATER = 0,
	ELEMENT_TYPE_FIRE = 1,
	ELEMENT_TYPE_WIND = 2,
	ELEMENT_TYPE_BRIGHT = 3,
	ELEMENT_TYPE_DARK = 4,
}
