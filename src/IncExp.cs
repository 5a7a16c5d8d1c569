/// <summary>
/// A large exp gain to animate: the level and exp before it and the gain.
/// </summary>
public class IncExp
{
    public int curLevel;
    public float curExp;
    public float expInc;
}
