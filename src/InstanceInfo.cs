/*
 * Holds one map instance's settings as plain public fields and answers two geometric questions
 * about them. The transfer points in transPointList feed FindNearestTransPos, which picks the one
 * closest to a position. The three corner vectors feed isMapLengthXAxis. Nothing here loads the
 * fields, so they keep the defaults on their declarations until a caller fills them.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstanceInfo
{
    public enum MapType
    {
        WorldMap = 0,    //世界地图
        HomeMap = 1,    //家园地图
        Count = 2,
    }

    public class BloomParam
    {
        public float bloomIntensity;
        public float bloomThreshhold;
        public Color bloomThreshholdColor;
        public int bloomBlurIterations;
        public float bloomBlurSpread;
    }

    public class TransPoint
    {
        public int id;
        public Vector3 pos;
        public float radius;
    }

    public class MapPoint
    {
        public int id;
        public string name;
        public int homeTid;
        public Vector3 pos;
        public string imgPath;
        public bool showInList;
    }

    public class PathMovePoint
    {
        public int id;
        public Vector3 pos;
        public Vector3 tpos;
        public List<int> targetId;
    }

    public int InstID;
    public string Name;
    public string NameEn;
    public bool NoSceneOpen; //无法从其他场景跳转
    public uint DataSet;
    public int needLv;

    ////是否可以切换线路
    public bool canswitchLine = false;
    //是否可以显示皮卡丘
    public bool showpitcar = false;


    public bool shadowEnable = true;
    public float shadowRotationY = 45f;
    public float shadowRotationX = 45f;
    public bool showPlayerName = true;
    public int leagueWarLine;
    public bool ForbidRide; //不可以骑宠的副本地图
    public bool NoLoading; //隐藏地图

    public string Path;
    public string BackMusic;
    public BloomParam bloomParam;

    public List<TransPoint> transPointList = new List<TransPoint>();
    public List<MapPoint> mapPointList = new List<MapPoint>();

    public string mapPath;
    public Vector3 coordinaterLD;
    public Vector3 coordinaterRU;
    public Vector3 coordinaterLU;

    public Vector2 mapPos;
    public float mapScale;

    public Vector3 leagueWarPoint;

    public bool IsShowInMap;
    public bool hangUpTickEnable = true;

    public uint autoClickReadyTick =10;  //自动点击准备的时间间隔
    public uint autoInTick = 5; //自动寻找入口的时间间隔
    public uint clickInTick = 20; //自动点击入口的时间间隔

    public Dictionary<int, PathMovePoint> pathMovePointDic = new Dictionary<int, PathMovePoint>();

    public float mapWidth = 0f;
    public float mapHeight = 0f;

    /// <summary>
    /// Scans transPointList once and keeps the point whose offset from desPos gives the smallest
    /// UEMathUtil.MagnitudeH value. An empty list returns null. The comparison is strict, so on a
    /// tie the earlier point wins; e.g. distances 4, 2, 2 return the second point.
    /// </summary>
    public TransPoint FindNearestTransPos(Vector3 desPos)
    {
        if (transPointList.Count < 1)
        {
            return null;
        }
        float dis_min = float.MaxValue;
        TransPoint p_min = null;
        for (int i = 0; i < transPointList.Count; i++)
        {
            float dis = BelraVex.UEMathUtil.MagnitudeH(desPos - transPointList[i].pos);
            if (dis < dis_min)
            {
                dis_min = dis;
                p_min = transPointList[i];
            }
        }
        return p_min;
    }

    /// <summary>
    /// Returns true only when coordinaterRU and coordinaterLU have exactly equal z, compared as
    /// floats with no tolerance; e.g. RU (100,0,50) and LU (0,0,50) give true. Every other case,
    /// including equal x, returns false.
    /// </summary>
    public bool isMapLengthXAxis()
    {
        if (coordinaterRU.z == coordinaterLU.z)
        {
            return true;
        }
        if (coordinaterRU.x == coordinaterLU.x)
        {
            return false;
        }
        return false;
    }
}
