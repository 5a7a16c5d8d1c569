/*
 * Static queries that move boxes and rays through the current scene, combining the convex collides
 * listed by the scene's collision manager with the terrain's height grid. SweepCollides keeps the
 * smallest fraction over all collides whose flag matches, SweepEnv adds the terrain under the
 * box's bottom face, and TraceEnv does the same for rays while tagging what was hit. GroundMove
 * builds on these: it steps a box horizontally with at most one slide, then drops it onto ground.
 * HostGroundMove and FullGroundMove fill its inputs and copy its results back. With no scene
 * loaded, the collide list is empty and terrain height reads as 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 碰撞检测: 包围盒和射线对场景的地形(高度图)和凸包求交, 以及贴地移动
    /// </summary>
    public class UECollision
    {
        // 竖直检测的最大距离
        public const float VERT_TRACE_DIST = 1000.0f;
        // 相机离碰撞面的距离
        public const float CAMERA_OFFSET = 0.1f;

        /// <summary>
        /// 包围盒从pos竖直向下落到地面; hit为落地后包围盒的中心
        /// </summary>
        public static bool VertAABBTrace(Vector3 pos, Vector3 extents, ref Vector3 hit, ref Vector3 normal)
        {
            float fraction;
            Vector3 n;
            bool startsolid;
            // A zero flag makes SweepCollides test every collide.
            Vector3 delta = new Vector3(0, -VERT_TRACE_DIST, 0);
            // Returns false when neither a collide nor the terrain lies within the 1000-unit drop;
            // hit and normal then keep the caller's values.
            if (!SweepEnv(pos, delta, extents, 0, out fraction, out n, out startsolid))
            {
                return false;
            }
            // hit is the box centre after the fall: from pos.y 10, fraction 0.009 is a drop of 9,
            // so hit.y is 1.
            hit = pos + delta * fraction;
            normal = n;
            return true;
        }

        /// <summary>
        /// pos下方最高的地面或凸包顶的高度
        /// </summary>
        public static float VertRayTraceEnvHeight(Vector3 pos)
        {
            Vector3 hit = pos;
            Vector3 normal = Vector3.up;
            // Starts slightly above pos so ground exactly at pos.y is still found; zero extents
            // make the sweep a point trace.
            Vector3 start = pos + Vector3.up * CAMERA_OFFSET;
            if (VertAABBTrace(start, Vector3.zero, ref hit, ref normal))
            {
                return hit.y;
            }
            // Fallback when nothing is found below: the terrain's own height, or 0 when there is
            // no terrain.
            return GetTerrainHeight(pos);
        }

        /// <summary>
        /// 主角的贴地移动: 按VelDirH*Speed移动TimeSec秒, 可上台阶, 挡住时沿碰撞面滑动
        /// </summary>
        public static void HostGroundMove(HostMoveCD cd)
        {
            // Result fields are reset before the move and refilled from GroundMove's outputs.
            cd.ResetCDInfo();
            Vector3 pos = cd.Center;
            // Only the vertical part of the previous clipped velocity carries over; horizontal
            // speed is rebuilt from VelDirH * Speed on each call.
            float vy = cd.ClipVel.y;
            Vector3 normal;
            bool onsurface;
            bool blocked;
            // maxfall is -VERT_TRACE_DIST here, so fall speed is limited only at -1000.
            Vector3 end = GroundMove(pos, cd.Extents, cd.VelDirH * cd.Speed, ref vy, cd.TimeSec, cd.StepHeight, cd.Gravity, -VERT_TRACE_DIST, out normal, out onsurface, out blocked);
            cd.Blocked = blocked;
            cd.OnSurface = onsurface;
            cd.TPNormal = normal;
            // Standing needs ground contact and a normal whose y reaches SlopeThresh; with a
            // threshold of 0.7, a 45-degree slope (y about 0.707) still counts.
            cd.CanStay = onsurface && normal.y >= cd.SlopeThresh;
            if (cd.TimeSec > 0)
            {
                // ActualVel is the realised displacement over time, with vy from GroundMove, which
                // is 0 after landing; when TimeSec is 0 it is not recomputed here.
                cd.ActualVel = (end - pos) / cd.TimeSec;
                cd.ActualVel.y = vy;
            }
            cd.ClipVel = cd.ActualVel;
            cd.MoveDist = new Vector3(end.x - pos.x, 0, end.z - pos.z).magnitude;
            // Center is written last because pos above holds its old value.
            cd.Center = end;
        }

        /// <summary>
        /// 带加速度的贴地移动: 水平速度以Accel趋向WishDir*WishSpd, 竖直受重力, 不低于MaxFallSpd
        /// </summary>
        public static void FullGroundMove(MoveTraceInfo info)
        {
            float t = info.TimeSec;
            Vector3 wish = info.WishDir * info.WishSpd;
            Vector3 hvel = new Vector3(info.Velocity.x, 0, info.Velocity.z);
            Vector3 diff = wish - hvel;
            // Horizontal velocity moves toward the wish velocity by at most Accel * t. Example:
            // from 0 toward 6 with Accel 20 and t 0.1, the change is capped at 2, so hvel becomes
            // 2.
            float maxchange = info.Accel * t;
            if (diff.magnitude > maxchange && diff.magnitude > 0)
            {
                diff = diff.normalized * maxchange;
            }
            hvel += diff;
            float vy = info.Velocity.y;
            Vector3 normal;
            bool onsurface;
            bool blocked;
            // GroundMove applies Gravity, clamps vy to MaxFallSpd and zeroes it on landing.
            Vector3 end = GroundMove(info.Start, info.Extent, hvel, ref vy, t, info.StepHeight, info.Gravity, info.MaxFallSpd, out normal, out onsurface, out blocked);
            info.End = end;
            // A zero normal while airborne lets callers tell ground contact from TPNormal alone.
            info.TPNormal = onsurface ? normal : Vector3.zero;
            info.Velocity = new Vector3(hvel.x, vy, hvel.z);
            // AbsVelocity is the displacement actually achieved, which differs from Velocity when
            // the move was blocked, slid or snapped to the ground.
            info.AbsVelocity = t > 0 ? (end - info.Start) / t : Vector3.zero;
        }

        /// <summary>
        /// 包围盒扫过场景, 结果写到info
        /// </summary>
        public static bool CollideWithEnv(EnvTraceInfo info)
        {
            float fraction;
            Vector3 normal;
            bool startsolid;
            uint hitid;
            // Collides are swept with BACK_OFF and filtered by CheckFlag; the terrain is traced
            // separately from TerStart with the same Delta and replaces the collide result only
            // when strictly nearer.
            bool hit = SweepCollides(info.Start, info.Delta, info.Extent, info.CheckFlag, UECollide.BACK_OFF, out fraction, out normal, out startsolid, out hitid);
            info.HitEnv = hit ? hitid : 0;
            float terfraction;
            Vector3 ternormal;
            if (GetTerrain() != null && GetTerrain().CollideHMap.RayTrace(info.TerStart, info.Delta, out terfraction, out ternormal) && terfraction < fraction)
            {
                hit = true;
                fraction = terfraction;
                normal = ternormal;
                // HitEnv 0 marks a terrain hit, since the terrain has no collide id.
                info.HitEnv = 0;
            }
            info.Fraction = fraction;
            info.HitNormal = normal;
            // StartSolid comes from the collide sweep only; the terrain trace gives no such
            // result.
            info.StartSolid = startsolid;
            info.ClsFlag = info.CheckFlag;
            return hit;
        }

        /// <summary>
        /// 包围盒扫过场景中的凸包
        /// </summary>
        public static bool AABBCollideWithBrush(BrushTraceInfo info)
        {
            float fraction;
            Vector3 normal;
            bool startsolid;
            uint hitid;
            // Point traces use zero extents; only collides are tested here, never the terrain.
            Vector3 extents = info.IsPoint ? Vector3.zero : info.Extents;
            bool hit = SweepCollides(info.Start, info.Delta, extents, (uint)info.CheckFlag, UECollide.BACK_OFF, out fraction, out normal, out startsolid, out hitid);
            info.Fraction = fraction;
            info.HitNormal = normal;
            info.StartSolid = startsolid;
            info.HitID = hit ? hitid : 0;
            return hit;
        }

        /// <summary>
        /// 射线对地形和凸包; flag为0时检测全部, 否则只检测标志相符的凸包. A tap's trace: flag 0
        /// also reaches the world's players, NPCs and matters, a flag with ET_USE_MASK_PLAYER the
        /// home's furniture (UEWorld.RayTrace); the nearest hit is kept
        /// </summary>
        public static bool RayTrace(Vector3 origin, Vector3 dir, float dist, out UETraceRt rt, uint flag)
        {
            // Scene geometry is traced first and its result seeds the world trace's result; ret is
            // true if any of the sources hit.
            bool ret = TraceEnv(origin, dir, dist, out rt, flag);
            UEWorld world = UEGlobal.GetCurWorld();
            if (world == null)
            {
                return ret;
            }
            UERayTrace trace = new UERayTrace(new Ray(origin, dir), dist);
            trace.traceRt = rt;
            // Flag 0 and the player mask are tested independently, so neither, one or both world
            // queries may run.
            if (flag == 0)
            {
                ret |= world.RayTrace(trace, UERayTraceDef.RAYTRACE_FOR_CURRENT_MOUSEPOS);
            }
            if ((flag & UEETraceUseMask.ET_USE_MASK_PLAYER) != 0)
            {
                ret |= world.RayTrace(trace, UERayTraceDef.RAYTRACE_FOR_HOMELAND_CLICK);
            }
            return ret;
        }

        private static bool TraceEnv(Vector3 origin, Vector3 dir, float dist, out UETraceRt rt, uint flag)
        {
            rt = new UETraceRt();
            // hitDist starts at the full distance, so only hits inside the ray count, and each
            // later hit must be strictly nearer to replace the current one.
            rt.hitDist = dist;
            // dir is normalized so that a fraction scales straight to distance: 0.25 on a 40-unit
            // ray is a hit 10 units away.
            Vector3 delta = dir.normalized * dist;
            bool ret = false;
            float fraction;
            Vector3 normal;
            // The terrain is traced only when flag is 0; any other flag limits the trace to
            // collides whose Flag shares a bit with it.
            if (flag == 0 && GetTerrain() != null && GetTerrain().CollideHMap.RayTrace(origin, delta, out fraction, out normal))
            {
                rt.hitDist = dist * fraction;
                rt.hitPos = origin + delta * fraction;
                rt.hitEntity = (uint)UETraceRt.EntityTag.Ground;
                rt.objectID = 0;
                ret = true;
            }
            List<UECollide> cols = GetCollides();
            for (int i = 0; i < cols.Count; ++i)
            {
                if (flag != 0 && (cols[i].Info.Flag & flag) == 0)
                {
                    continue;
                }
                if (cols[i].RayTrace(origin, delta, out fraction, out normal) && dist * fraction < rt.hitDist)
                {
                    rt.hitDist = dist * fraction;
                    rt.hitPos = origin + delta * fraction;
                    rt.hitEntity = (uint)UETraceRt.EntityTag.Env;
                    rt.objectID = cols[i].ID;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// 相机从start向start+delta的射线; 挡住时pos退到碰撞点前CAMERA_OFFSET
        /// </summary>
        public static bool CameraTrace(Vector3 start, Vector3 delta, ref Vector3 pos, ref float fraction)
        {
            UETraceRt rt;
            float dist = delta.magnitude;
            // A zero-length delta or a clear path puts the camera at the full end with fraction 1.
            if (dist <= 0 || !TraceEnv(start, delta, dist, out rt, 0))
            {
                pos = start + delta;
                fraction = 1.0f;
                return false;
            }
            // Pulls back CAMERA_OFFSET from the hit but never behind the start. Example: dist 10
            // with a hit at 6 gives 5.9 and fraction 0.59, while a hit at 0.05 gives 0, leaving
            // the camera at start.
            float hitdist = Mathf.Max(0, rt.hitDist - CAMERA_OFFSET);
            fraction = hitdist / dist;
            pos = start + delta * fraction;
            return true;
        }

        #region inner
        private static UETerrain GetTerrain()
        {
            return BelraVexRoot.Scene != null ? BelraVexRoot.Scene.Terrain : null;
        }

        private static List<UECollide> GetCollides()
        {
            if (BelraVexRoot.Scene == null)
            {
                // An empty list when no scene is loaded, so callers' loops simply do nothing.
                return new List<UECollide>();
            }
            return BelraVexRoot.Scene.CollisioinMan.GetCollides();
        }

        private static float GetTerrainHeight(Vector3 pos)
        {
            UETerrain terrain = GetTerrain();
            return terrain != null ? terrain.GetHeight(pos) : 0;
        }

        private static bool SweepCollides(Vector3 start, Vector3 delta, Vector3 extents, uint flag, float backoff, out float fraction, out Vector3 normal, out bool startsolid, out uint hitid)
        {
            // An initial fraction of 1 means only hits within the segment count; the nearest hit
            // among all matching collides supplies the normal, startsolid and id.
            fraction = 1.0f;
            normal = Vector3.up;
            startsolid = false;
            hitid = 0;
            bool ret = false;
            List<UECollide> cols = GetCollides();
            for (int i = 0; i < cols.Count; ++i)
            {
                if (flag != 0 && (cols[i].Info.Flag & flag) == 0)
                {
                    continue;
                }
                float f;
                Vector3 n;
                bool solid;
                if (cols[i].Sweep(start, delta, extents, backoff, out f, out n, out solid) && f < fraction)
                {
                    fraction = f;
                    normal = n;
                    startsolid = solid;
                    hitid = cols[i].ID;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// 包围盒对凸包和地形(盒底)扫过
        /// </summary>
        private static bool SweepEnv(Vector3 start, Vector3 delta, Vector3 extents, uint flag, out float fraction, out Vector3 normal, out bool startsolid)
        {
            uint hitid;
            // Back-off is 0 here, unlike the BACK_OFF used by the horizontal sweeps.
            bool hit = SweepCollides(start, delta, extents, flag, 0, out fraction, out normal, out startsolid, out hitid);
            UETerrain terrain = GetTerrain();
            if (terrain != null)
            {
                // The terrain is traced as one ray from the middle of the box's bottom face.
                Vector3 bottom = start - new Vector3(0, extents.y, 0);
                float f;
                Vector3 n;
                if (bottom.y < terrain.GetHeight(bottom))
                {
                    // 起点在地下时当作落在地面上
                    float h = terrain.GetHeight(bottom);
                    bottom.y = h;
                    start.y = h + extents.y;
                }
                // Because the bottom was lifted to the surface, RayTrace does not reject it as
                // underground, and a box starting below ground lands at a fraction near 0.
                if (terrain.CollideHMap.RayTrace(bottom, delta, out f, out n) && f < fraction)
                {
                    fraction = f;
                    normal = n;
                    hit = true;
                }
            }
            return hit;
        }

        private static Vector3 GroundMove(Vector3 pos, Vector3 extents, Vector3 hvel, ref float vy, float t, float step, float gravity, float maxfall, out Vector3 normal, out bool onsurface, out bool blocked)
        {
            normal = Vector3.up;
            onsurface = false;
            blocked = false;
            // 抬高一个台阶后水平移动, 挡住时沿碰撞面滑一次
            Vector3 delta = new Vector3(hvel.x, 0, hvel.z) * t;
            // The horizontal move starts from pos raised by step, so ledges up to step high are
            // cleared and the box is then dropped onto them.
            Vector3 cur = pos + Vector3.up * step;
            // At most two sweeps, the first move and one slide; any motion left after a second hit
            // is dropped.
            for (int i = 0; i < 2 && delta.sqrMagnitude > 0; ++i)
            {
                float fraction;
                Vector3 n;
                bool solid;
                uint hitid;
                if (!SweepCollides(cur, delta, extents, 0, UECollide.BACK_OFF, out fraction, out n, out solid, out hitid))
                {
                    cur += delta;
                    break;
                }
                blocked = true;
                // Starting inside a collide stops horizontal motion entirely.
                if (solid)
                {
                    break;
                }
                cur += delta * fraction;
                Vector3 left = delta * (1 - fraction);
                n.y = 0;
                // The leftover motion loses its component along the hit normal flattened to the
                // horizontal plane. Example: moving (4, 0, 0) into a normal of (-0.7071, 0,
                // 0.7071) at fraction 0.5 leaves (2, 0, 0), which projects to (1, 0, 1).
                delta = left - n * Vector3.Dot(left, n);
            }
            // 竖直方向: 受重力下落, 落到台阶高度内的地面就贴地
            vy -= gravity * t;
            // Gravity is applied before landing is tested; maxfall is a negative floor, so -20
            // keeps vy from going below -20.
            if (vy < maxfall)
            {
                vy = maxfall;
            }
            // The drop covers twice the step lift plus this frame's fall: step 0.5, vy -10 and t
            // 0.1 give 1 + 1 = 2 units.
            float drop = step * 2 + Mathf.Max(0, -vy * t);
            Vector3 down = new Vector3(0, -drop, 0);
            float f2;
            Vector3 n2;
            bool solid2;
            if (SweepEnv(cur, down, extents, 0, out f2, out n2, out solid2) && (cur.y - drop * f2) <= pos.y + step)
            {
                // On landing, the box snaps down to the hit point, takes its normal and loses all
                // vertical speed.
                cur.y -= drop * f2;
                normal = n2;
                onsurface = true;
                vy = 0;
            }
            else
            {
                // Airborne height is measured from the original pos and falls by vy * t but never
                // rises, so an upward vy does not lift the box here.
                cur.y = pos.y + Mathf.Min(0, vy * t);
            }
            return cur;
        }
        #endregion
    }
}
