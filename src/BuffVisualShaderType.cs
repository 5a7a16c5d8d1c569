// Shader a buff visual puts on the player
public enum BuffVisualShaderType
{
    NONE = 0,
    TRANSPARENT = 1,
}
