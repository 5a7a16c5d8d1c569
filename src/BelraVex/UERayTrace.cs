/*
 * Holds one ray test: the ray, its maximum length and the nearest hit so far. Each tester that
 * checks the ray against terrain or objects reports through SetHit, and SetHit keeps only the
 * closest hit.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 一次射线检测: 射线、最远距离和最近的结果; 结果的hitDist开始为最远距离
    /// </summary>
    public class UERayTrace
    {
        public UERayTrace(Ray r, float dist)
        {
            ray = r;
            traceDist = dist;
            traceRt = new UETraceRt();
            // Setting the starting hit distance to the maximum length makes SetHit reject anything
            // at or beyond the end of the ray.
            traceRt.hitDist = dist;
        }

        public Ray ray;
        public float traceDist;
        public UETraceRt traceRt;

        /// <summary>
        /// 比已有结果近时记下命中
        /// </summary>
        public bool SetHit(float dist, Vector3 pos, uint entity, long objectid)
        {
            // The test is strict, so a later hit at exactly the same distance loses to the earlier
            // one. With traceDist 100, a hit at 40 is kept and a later one at 60 returns false.
            if (dist >= traceRt.hitDist)
            {
                return false;
            }
            traceRt.hitDist = dist;
            traceRt.hitPos = pos;
            traceRt.hitEntity = entity;
            traceRt.objectID = objectid;
            return true;
        }
    }
}
