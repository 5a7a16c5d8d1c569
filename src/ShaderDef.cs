using UnityEngine;

// Global shader properties the game sets
public class ShaderDef
{
    // House light and fireplace (UEHomeLandMan.SetLightShader), and the shadow light direction
    public const string LIGHT_POSITION0 = "_LightPostion0";
    public const string LIGHT_POSITION1 = "_LightPostion1";
    public const string DIR_LIGHT = "_DirLight";

    // Takes the house lights away when the world is left; w 0 marks no point light
    public static void ResetHomeShaderProperties()
    {
        Shader.SetGlobalVector(LIGHT_POSITION0, Vector4.zero);
        Shader.SetGlobalVector(LIGHT_POSITION1, Vector4.zero);
    }
}
