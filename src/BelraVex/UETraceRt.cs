using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// What a ray trace (UECollision.RayTrace) hit: the kind of thing (EntityTag), its object id,
    /// the point and the distance.
    /// </summary>
    public class UETraceRt
    {
        public enum EntityTag
        {
            None = 0,
            Ground = 1,
            Env = 2,
            Npc = 3,
            Player = 4,
            Matter = 5,
            SubObj = 6,
            Furniture = 7,
        }

        public uint hitEntity;
        public long objectID;
        public Vector3 hitPos;
        public float hitDist;
    }
}
