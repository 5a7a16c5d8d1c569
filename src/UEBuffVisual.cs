// How a buff state shows on a player: an effect on a bind point, an action, a scale, a shader
public class UEBuffVisual
{
    public int id;
    public string effectName;
    public string bindPoint;
    public bool isFollow;
    public string actName;
    public int actDuration;     // ms
    public float setScale = 1f;
    public BuffVisualShaderType shaderType;
}
