using System.Collections.Generic;

/// <summary>
/// The settings of one general settings level, as the system setting config gives them.
/// </summary>
public class DetailSetting
{
    // UI textures that load even when UI textures are off at this level
    public static List<string> ConstTextures = new List<string>();
    // the effects that IsLoadEffects turns on or off, by index
    public static List<string> EffectList = new List<string>();

    public int EffectLevel;
    public int ShadowLevel;
    public int PlayerMaxShowNum;
    public int NPCMaxShowNum;
    public float MatterViewRadius;
    public float GrassViewRadius;
    public float NameShowRadius;
    public int NpcNameMaxNum;
    public int[] ChatMsgMaxNums;
    public bool IsLoadUITexture;
    public bool IsCacheDemoPlayer;
    public bool[] IsLoadUIModels;
    public bool[] IsLoadEffects;
    public bool IsMusicOn;
    public bool IsSoundOn;
    public float HomeLandObjViewRadius;
}
