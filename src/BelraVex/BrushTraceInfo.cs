/*
 * Holds the input and the result of sweeping a box (or a point, when IsPoint is set) along Delta
 * from Start. One object can be reused, because Init resets the results.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 包围盒沿delta扫过时的碰撞检测: 输入起点、位移、半长和检测标志, 输出比例、法线
    /// </summary>
    public class BrushTraceInfo
    {
        public Vector3 Start;
        public Vector3 Delta;
        public Vector3 Extents;
        public int CheckFlag;
        public bool IsPoint;

        // 结果
        public float Fraction = 1.0f;
        public Vector3 HitNormal = Vector3.up;
        public bool StartSolid;
        public uint HitID;

        public void Init(Vector3 start, Vector3 delta, Vector3 extents, int checkflag, bool ispoint)
        {
            Start = start;
            Delta = delta;
            Extents = extents;
            CheckFlag = checkflag;
            IsPoint = ispoint;
            // The results go back to their defaults, Fraction 1.0 and an upward normal, so nothing
            // from a previous trace carries over.
            Fraction = 1.0f;
            HitNormal = Vector3.up;
            StartSolid = false;
            HitID = 0;
        }
    }
}
