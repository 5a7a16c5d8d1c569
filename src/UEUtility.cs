using UnityEngine;

#if USE_LUA
using LuaInterface;
#endif

public class UEUtility
{
    public const float STANDARD_DPI = 96.0f;

    public UEUtility()
    {
    }

    public const int PRE_DEF_COL_NUM = 10;
    private static readonly Color32[] mPreDefineColor =
	{
	    new Color32((byte)128, (byte)128, (byte)128, (byte)255), // COLOR_IDX_GRAY
        new Color32((byte)255, (byte)255, (byte)255, (byte)255), // COLOR_IDX_WHITE
        new Color32((byte)20, (byte)200, (byte)20, (byte)255),   // COLOR_IDX_GREEN
        new Color32((byte)54, (byte)140, (byte)253, (byte)255),  // COLOR_IDX_BLUE
        new Color32((byte)170, (byte)85, (byte)255, (byte)255),  // COLOR_IDX_PURPLE
        new Color32((byte)234, (byte)138, (byte)9, (byte)255),   // COLOR_IDX_ORANGE
        new Color32((byte)255, (byte)0, (byte)0, (byte)255),     // COLOR_IDX_RED
        new Color32((byte)255, (byte)196, (byte)4, (byte)255),   // COLOR_IDX_RESERVE1
        new Color32((byte)255, (byte)255, (byte)0, (byte)255),   // COLOR_IDX_YELLOW
        new Color32((byte)170, (byte)206, (byte)255, (byte)255)  // COLOR_IDX_LightBlue
	};
    public const int COLOR_IDX_GRAY = 0;
    public const int COLOR_IDX_WHITE = 1;
    public const int COLOR_IDX_GREEN = 2;
    public const int COLOR_IDX_BLUE = 3;
    public const int COLOR_IDX_PURPLE = 4;
    public const int COLOR_IDX_ORANGE = 5;
    public const int COLOR_IDX_RED = 6;
    public const int COLOR_IDX_RESERVE1 = 7;
    public const int COLOR_IDX_YELLOW = 8;
    public const int COLOR_IDX_LIGHTBLUE = 9;

    public const int MAX_ROLE_NUM = 3;

    private static readonly int[] mQualityColIdx =
    {
        COLOR_IDX_GRAY,
        COLOR_IDX_WHITE,
        COLOR_IDX_GREEN,
        COLOR_IDX_BLUE,
        COLOR_IDX_PURPLE,
        COLOR_IDX_ORANGE
    };

    private static readonly string[] mPreDefineColorStr =
	{
	    "[808080]", // COLOR_IDX_GRAY
        "[ffffff]",       // COLOR_IDX_WHITE
        "[14c814]",       // COLOR_IDX_GREEN
        "[368cfd]",       // COLOR_IDX_BLUE
        "[aa55ff]",       // COLOR_IDX_PURPLE
        "[ea8a09]",       // COLOR_IDX_ORANGE
        "[ff0000]",       // COLOR_IDX_RED
        "[ffc404]",       // COLOR_IDX_RESERVE1
        "[ffff00]",       // COLOR_IDX_YELLOW
        "[aaceff]"        // COLOR_IDX_LightBlue

	};

    private static readonly Color32 _defCol32 = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
    private static readonly string _defColStr = "[-]";

    public static Color32 GetColor32(int index)
    {
        if (index < 0 || index >= PRE_DEF_COL_NUM)
        {
            return _defCol32;
        }
        return mPreDefineColor[index];
    }

    public static string GetColorStr(int index)
    {
        if (index < 0 || index >= PRE_DEF_COL_NUM)
        {
            return _defColStr;
        }

        return mPreDefineColorStr[index];
    }


    public static Color32 GetQualityColor32(int quality)
    {
        if (quality < 0 || quality >= 6)
        {
            return _defCol32;
        }
        return mPreDefineColor[mQualityColIdx[quality]];
    }

    public static string GetQualityColorStr(int quality)
    {
        if (quality < 0 || quality >= 6)
        {
            return _defColStr;
        }

        return mPreDefineColorStr[mQualityColIdx[quality]];
    }
    public static string GetDefaultColorString()
    {
        return _defColStr;
    }

    public static string GetQualityName(int quality)
    {
        if (quality < 0 || quality >= 6)
        {
            return string.Empty;
        }

        string name = string.Empty;
        switch (quality)
        {
				case 0:
					name = UEGlobal.GetString ("GRAY");
					break;	
				case 1:
					name = UEGlobal.GetString ("WHITE");
					break;
				case 2:
					name = UEGlobal.GetString ("GREEN");
					break;
				case 3:
					name = UEGlobal.GetString ("BLUE");
					break;
				case 4:
					name = UEGlobal.GetString ("PURPLE");
					break;
				case 5:
					name = UEGlobal.GetString ("ORANGE");
					break;
        }

        return name;
    }
    public static float GetProfUnSelectDist(int prof)
    {
        if (prof <= 0 || prof >= 6)
        {
            return mProfUnSelectDist[0];
        }
        return mProfUnSelectDist[prof];
    }
    private static readonly float[] mProfUnSelectDist =
    {
        6.0f,   // UNDEFINED
        6.0f,   // BULLS
        6.0f,   // FALCONS
        12.0f,  // PALADIN
        12.0f,  // DARK ALCHEMIST
        12.0f   // SOULWEAVER
    };
    //对象名字颜色，读取客户端LoaclConfig/ClientSpecialConf.XML对应的配置
    //修改对象名字<ObjName>下的 Color 字段即可修改对应的对象的颜色
    public const int OBJ_NAME_CLR_DEFAULT = 0;
    public const int OBJ_NAME_CLR_MONSTER_LV_LOW = 1;
    public const int OBJ_NAME_CLR_MONSTER_LV_EQUAL = 2;
    public const int OBJ_NAME_CLR_MONSTER_LV_HIGH = 3;
    public const int OBJ_NAME_CLR_MONSTER_DEADTH = 4;
    public const int OBJ_NAME_CLR_HOST_PLAYER_NORMAL = 5;
    public const int OBJ_NAME_CLR_ELSE_PLAYER_NORMAL = 6;
    public const int OBJ_NAME_CLR_PLAYER_DEADTH = 7;
    public const int OBJ_NAME_CLR_ENEMY_CAMP = 8;
    public const int OBJ_NAME_CLR_NEUTRAL_CAMP = 9;
    public const int OBJ_NAME_CLR_PROVOKE = 10;
    public const int OBJ_NAME_CLR_HOST_PLAYER_LEAGUE_WAR = 11;
    public const int OBJ_NAME_CLR_ELSE_PLAYER_LEAGUE_WAR = 12;
    //对象类型数量,共13种
    public const int OBJ_NAME_CLR_NUM = 13;

    //公会名字颜色，读取客户端LoaclConfig/ClientSpecialConf.XML对应的配置
    //修改公会名字<LeagueName>下的 Color 字段即可修改对应的类型下的公会名字颜色
    public const int LEAGUE_NAME_CLR_DEFAULT = 0;
    public const int LEAGUE_NAME_CLR_PURGATORY_OWNER = 1;
    public const int LEAGUE_NAME_CLR_OTHER_MAP_OWNER = 2;
    //公会名字类型数量,共3种
    public const int LEAGUE_NAME_CLR_NUM = 3;
    public static Color32 GetObjectNameColor(int idx)
    {
        int index = OBJ_NAME_CLR_DEFAULT;
        if (idx >= OBJ_NAME_CLR_DEFAULT && idx < OBJ_NAME_CLR_NUM)
        {
            index = idx;
        }

        if (UEGlobal.GetClientSpecialConf() != null)
        {
            return UEUITools.CovertStringToColor(UEGlobal.GetClientSpecialConf().ObjNameClrs[index]);
        }

        return (Color32)Color.white;
    }

    public static Color32 GetLeagueNameColor(int idx)
    {
        int index = LEAGUE_NAME_CLR_DEFAULT;
        if (idx >= LEAGUE_NAME_CLR_DEFAULT && idx < LEAGUE_NAME_CLR_NUM)
        {
            index = idx;
        }

        if (UEGlobal.GetClientSpecialConf() != null)
        {
            return UEUITools.CovertStringToColor(UEGlobal.GetClientSpecialConf().LeagueNameClrs[index]);
        }

        return (Color32)Color.white;
    }

    private const int NPC_TEMPLATE_NAME_COLOR_NUM = 8;
    private static readonly int[] mNPCTemplateColor =
        {
            OBJ_NAME_CLR_DEFAULT,
            OBJ_NAME_CLR_ELSE_PLAYER_NORMAL,
            OBJ_NAME_CLR_NEUTRAL_CAMP,
            OBJ_NAME_CLR_MONSTER_LV_HIGH,
            OBJ_NAME_CLR_PROVOKE,
            OBJ_NAME_CLR_ENEMY_CAMP,
            OBJ_NAME_CLR_DEFAULT,
            OBJ_NAME_CLR_DEFAULT,
        };
    public static int GetNPCTemplateNameColorIndex(int namecolor)
    {
        if (namecolor < 0 || namecolor >= NPC_TEMPLATE_NAME_COLOR_NUM)
        {
            return OBJ_NAME_CLR_DEFAULT;
        }
        return mNPCTemplateColor[namecolor];
    }

    public static float Vector3ToYaw(Vector3 vec)
    {
        vec.y = 0;
        vec.Normalize();
        return (180.0f / Mathf.PI) * Mathf.Atan2(vec.x, vec.z);
    }

    public static void ClampYaw(ref float fYaw)
    {
        if ((fYaw >= (float)(-180)) && (fYaw <= (float)(180)))
        {
            return;
        }

        float rate = 1.0f / 360.0f;
        fYaw += 180;

        if (fYaw < 0)
        {
            int nLoop = ((int)(-fYaw * rate) + 1);
            fYaw += (360 * nLoop);
        }
        else
        {
            int nLoop = ((int)(fYaw * rate));
            fYaw -= (360 * nLoop);
        }

        fYaw -= 180;
    }

    public static Vector3 YawToVector(float fYaw)
    {
        float fRadian = (Mathf.PI / 180.0f) * fYaw;
        Vector3 vec;
        vec.x = 10 * Mathf.Sin(fRadian);
        vec.z = 10 * Mathf.Cos(fRadian);
        vec.y = 0;
        vec.Normalize();
        return vec;
    }

    public static float GetDPIScale()
    {
        return Screen.dpi / STANDARD_DPI;
    }
}
