/*
 * Two plain data holders for scene curves: UEBezierSample is a sampled position with speed and
 * time, and UEBezierPoint is a control point with position, direction, speed and a special-move
 * flag.
 */
using UnityEngine;
namespace BelraVex
{
    public class UEBezierSample
    {
        public UEBezierSample()
        {
        }
        public Vector3 Pos
        {
            get;
            set;
        }
        public float Speed
        {
            get;
            set;
        }
        public float Time
        {
            get;
            set;
        }
    }
    public class UEBezierPoint
    {
        /// <summary>
        /// New points start at speed 3 with no special move.
        /// </summary>
        public UEBezierPoint()
        {
            Speed = 3.0f;
            MoveActFlag = SPECIAL_MOVE.SPECIAL_PM_NONE;
        }
        public Vector3 Pos
        {
            get;
            set;
        }
        public Vector3 Dir
        {
            get;
            set;
        }
        public float Speed
        {
            get;
            set;
        }
        public SPECIAL_MOVE MoveActFlag
        {
            get;
            set;
        }
        /// <summary>
        /// Copies all four values from point, which must not be null. Vector3 is a struct, so the
        /// copies are independent.
        /// </summary>
        public void CloneData(UEBezierPoint point)
        {
            Pos = point.Pos;
            Dir = point.Dir;
            Speed = point.Speed;
            MoveActFlag = point.MoveActFlag;
        }
    }
}
