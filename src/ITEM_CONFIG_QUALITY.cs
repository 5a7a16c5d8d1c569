// Item qualities (ITEM_PROP.item_quality), as UEUtility colours them
public enum ITEM_CONFIG_QUALITY
{
    QUALITY_GRAY = 0,
    QUALITY_WHITE,
    QUALITY_GREEN,
    QUALITY_BLUE,
    QUALITY_PURPLE,
    QUALITY_ORANGE,
}
