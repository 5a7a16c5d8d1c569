// Equipment slots of a player (UEPlayer.Equips)
public enum BODY_PART_TYPE
{
    BODY_PART_WEAPON = 0,
    BODY_PART_HEAD,
    BODY_PART_BODY,
    BODY_PART_HAND,
    BODY_PART_LEG,
    BODY_PART_FOOT,
    BODY_PART_NECK,
    BODY_PART_RING1,
    BODY_PART_RING2,
    BODY_PART_MAX,
}

// Sizes of the equipment set; KABONE_NUM slots are shown on the model
public enum APPENDIX
{
    KABONE_NUM = BODY_PART_TYPE.BODY_PART_MAX,
}
