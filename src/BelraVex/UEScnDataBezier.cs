/*
 * Holds a scene curve as a list of control points, each with a position, a tangent direction, a
 * speed and a special-move flag, and turns it into timed samples for path movement. Each pair of
 * neighbouring points forms one cubic segment, and GetPoint derives the segment's inner handles
 * from the two point directions. BuildSamples walks every segment in fixed steps and records, for
 * each sample, the time needed to reach it at the interpolated speed. The samples are never
 * written by Save; CloneData and Load rebuild them from the points instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 路径移动中的特殊动作
    /// </summary>
    public enum SPECIAL_MOVE
    {
        SPECIAL_PM_NONE = 0,
    }

    /// <summary>
    /// 场景中的贝塞尔曲线: 控制点(位置、切线方向、速度、特殊动作)
    /// PathMoveCurve为路径移动用的曲线, 加载后按时间采样
    /// 格式: 基类数据, bool PathMoveCurve, int个数, 每个点(位置, 方向, float速度, int特殊动作)
    /// </summary>
    public class UEScnDataBezier : UEScnData
    {
        // 每段曲线的采样数
        public const int SAMPLES_PER_SEGMENT = 10;

        public UEScnDataBezier()
            : base(ScnDataType.SDT_BEZIER)
        {
            LstPoints = new List<UEBezierPoint>();
            LstPathMoveSamples = new List<UEBezierSample>();
        }

        public bool PathMoveCurve { get; set; }
        public List<UEBezierPoint> LstPoints { get; private set; }
        public List<UEBezierSample> LstPathMoveSamples { get; private set; }

        /// <summary>
        /// 第seg段上t(0到1)处的点
        /// </summary>
        public Vector3 GetPoint(int seg, float t)
        {
            // seg must be between 0 and LstPoints.Count - 2, since a segment needs the point after
            // it; a larger index throws.
            UEBezierPoint a = LstPoints[seg];
            UEBezierPoint b = LstPoints[seg + 1];
            // Both handles sit one third of the chord away from their end points, along a's
            // direction and against b's. Example: a at (0,0,0) and b at (3,0,0), both with
            // direction (1,0,0), give len 1 and handles (1,0,0) and (2,0,0), a straight line on
            // which t = 0.5 returns (1.5,0,0).
            float len = Vector3.Distance(a.Pos, b.Pos) / 3.0f;
            // A zero direction normalizes to zero, which puts the handle on its end point.
            Vector3 p1 = a.Pos + a.Dir.normalized * len;
            Vector3 p2 = b.Pos - b.Dir.normalized * len;
            float u = 1 - t;
            return a.Pos * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + b.Pos * (t * t * t);
        }

        /// <summary>
        /// 按控制点的速度沿曲线采样, 每个采样记下到达的时间
        /// </summary>
        public void BuildSamples()
        {
            LstPathMoveSamples.Clear();
            if (LstPoints.Count == 0)
            {
                return;
            }
            float time = 0;
            // The first point is sampled once at time 0, and each segment then adds only t = 0.1
            // to 1.0, so segment ends are not repeated and the list holds 1 + 10 × (Count - 1)
            // samples.
            Vector3 last = LstPoints[0].Pos;
            AddSample(last, LstPoints[0].Speed, time);
            for (int seg = 0; seg + 1 < LstPoints.Count; ++seg)
            {
                for (int i = 1; i <= SAMPLES_PER_SEGMENT; ++i)
                {
                    float t = (float)i / SAMPLES_PER_SEGMENT;
                    Vector3 pos = GetPoint(seg, t);
                    float speed = Mathf.Lerp(LstPoints[seg].Speed, LstPoints[seg + 1].Speed, t);
                    if (speed > 0)
                    {
                        // Time advances by the straight distance from the previous sample divided
                        // by the speed at this sample. Example: a segment 10 units long at a
                        // constant speed of 5 ends 2 seconds after it starts. A speed of zero or
                        // less adds no time, so that sample shares the previous sample's time.
                        time += Vector3.Distance(last, pos) / speed;
                    }
                    AddSample(pos, speed, time);
                    last = pos;
                }
            }
        }

        private void AddSample(Vector3 pos, float speed, float time)
        {
            UEBezierSample sample = new UEBezierSample();
            sample.Pos = pos;
            sample.Speed = speed;
            sample.Time = time;
            LstPathMoveSamples.Add(sample);
        }

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);
            UEScnDataBezier src = data as UEScnDataBezier;
            if (src == null)
            {
                return;
            }
            PathMoveCurve = src.PathMoveCurve;
            LstPoints.Clear();
            for (int i = 0; i < src.LstPoints.Count; ++i)
            {
                UEBezierPoint point = new UEBezierPoint();
                point.CloneData(src.LstPoints[i]);
                LstPoints.Add(point);
            }
            // Samples are rebuilt here whether or not PathMoveCurve is set, while Load builds them
            // only for path-move curves.
            BuildSamples();
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            PathMoveCurve = EditSLBinary.LoadBool(fs);
            LstPoints.Clear();
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                UEBezierPoint point = new UEBezierPoint();
                point.Pos = EditSLBinary.LoadVector3(fs);
                point.Dir = EditSLBinary.LoadVector3(fs);
                point.Speed = fs.Reader.ReadSingle();
                point.MoveActFlag = (SPECIAL_MOVE)fs.Reader.ReadInt32();
                LstPoints.Add(point);
            }
            if (PathMoveCurve)
            {
                BuildSamples();
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveBool(fs, PathMoveCurve);
            // The count goes before the points, and each point's fields go in the order Load reads
            // them.
            fs.Writer.Write(LstPoints.Count);
            for (int i = 0; i < LstPoints.Count; ++i)
            {
                EditSLBinary.SaveVector3(fs, LstPoints[i].Pos);
                EditSLBinary.SaveVector3(fs, LstPoints[i].Dir);
                fs.Writer.Write(LstPoints[i].Speed);
                fs.Writer.Write((int)LstPoints[i].MoveActFlag);
            }
            return true;
        }
    }
}
