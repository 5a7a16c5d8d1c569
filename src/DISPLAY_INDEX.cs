// the tween group of a dialog that plays its show animation
public enum DISPLAY_INDEX
{
    DISPALY_ANIMATE = 0,
    DISPLAY_RESULT = 1,
}
