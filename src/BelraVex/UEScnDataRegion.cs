/*
 * Describes a scene region: a circle, rectangle or polygon on the X-Z plane with an optional
 * height range. It also holds an event requirement and the events run on enter, leave and stay.
 * The geometry setters rebuild a cached axis-aligned box. IsPointIn uses that box to reject points
 * outside the height range before the exact 2D shape test, and a region whose heights are both
 * zero counts as 2D and gets an empty box. Load and Save extend the base UEScnData record with the
 * region fields and each event list.
 */
namespace BelraVex
{
    public class UEScnDataRegion : UEScnData
    {
        public delegate bool RegionEventReqCheck(UEScnDataRegion region);

        /// <summary>
        /// Radius is set while both heights are still 0, so BuildBound returns right after zeroing
        /// the box. It never touches the point list, which is created only at the end.
        /// </summary>
        public UEScnDataRegion()
            : base(ScnDataType.SDT_REGION)
        {
            RegionShape = REGION_SHAPE.SHAPE_CIRCLE;
            Radius = 2.0f;
            EventRequire = new UEScnRegionEventReq();

            LstEnterRegionEvent = new System.Collections.Generic.List<UEScnRegionEvent>();
            LstLeaveRegionEvent = new System.Collections.Generic.List<UEScnRegionEvent>();
            LstStayRegionEvent = new System.Collections.Generic.List<UEScnRegionEvent>();
            
            mLstPoints = new System.Collections.Generic.List<UnityEngine.Vector2>();
        }

        /// <summary>
        /// Setting the shape does not rebuild the box, so the shape has to be set before the
        /// geometry values, as CloneData and Load do.
        /// </summary>
        public REGION_SHAPE RegionShape { get; set; }      // 外形
        public REGION_PKTYPE RegionPKType { get; set; }    // PK类型
        private UnityEngine.Vector3 mPosition;                    // 位置
        public UnityEngine.Vector3 Position
        {
            get
            {
                return this.mPosition;
            }
            set
            {
                this.mPosition = value;
                this.BuildBound();
            }
        }
        private float mRadius;                                    // 半径
        public float Radius
        {
            get
            {
                return this.mRadius;
            }
            set
            {
                this.mRadius = value;
                this.BuildBound();
            }
        }
        private float mLength;                                    // X
        public float Length // X
        {
            get
            {
                return this.mLength;
            }
            set
            {
                this.mLength = value; // X
                this.BuildBound();
            }
        }
        private float mWidth;                                     // Z
        public float Width // Z
        {
            get
            {
                return this.mWidth;
            }
            set
            {
                this.mWidth = value; // Z
                this.BuildBound();
            }
        }
        private float mHeight;                                    // 最低高度
        public float MinHeight
        {
            get
            {
                return this.mHeight;
            }
            set
            {
                this.mHeight = value; // Low
                this.BuildBound();
            }
        }
        private float mMaxHeight;                                 // 最高高度
        public float MaxHeight
        {
            get
            {
                return this.mMaxHeight;
            }
            set
            {
                this.mMaxHeight = value;
                this.BuildBound();
            }
        }
        /// <summary>
        /// Each point is an X-Z pair, with Vector2.y holding the world z coordinate. Replacing the
        /// list rebuilds the box, but adding to the existing list does not.
        /// </summary>
        private System.Collections.Generic.List<UnityEngine.Vector2> mLstPoints;           // 多边形点列
        public System.Collections.Generic.List<UnityEngine.Vector2> LstPoints
        {
            get
            {
                return this.mLstPoints;
            }
            set
            {
                this.mLstPoints = value;
                this.BuildBound();
            }
        }
        private int mMaxHoldPlayerNum;                            // 最大人数
        public int MaxHoldPlayerNum
        {
            get
            {
                return this.mMaxHoldPlayerNum;
            }
            set
            {
                this.mMaxHoldPlayerNum = value;
            }
        }
        private uint mControllerID;                               // 控制器ID
        public uint ControllerID
        {
            get
            {
                return this.mControllerID;
            }
            set
            {
                this.mControllerID = value;
            }
        }
        private bool mInitValid;                                  // 开服生效
        public bool InitValid
        {
            get
            {
                return this.mInitValid;
            }
            set
            {
                this.mInitValid = value;
            }
        }
        
        public UEScnRegionEventReq EventRequire { get; set; }   // event requirement

        public System.Collections.Generic.List<UEScnRegionEvent> LstEnterRegionEvent { get; set; }  // enter event
        public System.Collections.Generic.List<UEScnRegionEvent> LstLeaveRegionEvent { get; set; }  // leave event
        public System.Collections.Generic.List<UEScnRegionEvent> LstStayRegionEvent { get; set; }   // stay event

        /// <summary>
        /// Takes the length from scale.x and the width from scale.z through the fields, so neither
        /// triggers a rebuild. For a 3D region the height range is centred on Position.y and the
        /// box is rebuilt. A 2D region keeps zero heights and stays 2D.
        /// </summary>
        public void SetScaleValue(UnityEngine.Vector3 scale)
        {
            this.mLength = scale.x;
            this.mWidth = scale.z;
            if (!this.Is2DRegion())
            {
                // With Position.y 10 and scale.y 4, MaxHeight becomes 12 and MinHeight 8.
                this.mMaxHeight = this.Position.y + scale.y / 2;
                this.mHeight = this.Position.y - scale.y / 2;
                this.BuildBound();
            }
        }

        private UnityEngine.Bounds mAABB;
        /// <summary>
        /// Bounds is a struct, so the caller gets a copy and cannot change the cached box.
        /// </summary>
        public UnityEngine.Bounds GetAABB()
        {
            return this.mAABB;
        }

        public bool Is2DRegion()
        {
            return UEMathUtil.FloatEqual(this.MinHeight, 0.0f) && UEMathUtil.FloatEqual(this.MaxHeight, 0.0f);
        }

        /// <summary>
        /// Recomputes mAABB from the current shape, position, size, heights and points. Unity's
        /// SetMinMax and Encapsulate set the center and extents themselves.
        /// </summary>
        private void BuildBound()
        {
            // Starting from a zero box means a 2D region, a polygon with no points, or an unknown
            // shape all end with an empty box.
            this.mAABB.center = UnityEngine.Vector3.zero;
            this.mAABB.extents = UnityEngine.Vector3.zero;
            if (Is2DRegion() == true)
            {
                // 没有高度，忽略
                return;
            }
            
            // SetMinMax replaces the center set just before it. With Position (10, 5, 20), radius
            // 2 and heights 0 to 6, the box spans (8, 0, 18) to (12, 6, 22), so its center is (10,
            // 3, 20).
            if (this.RegionShape == REGION_SHAPE.SHAPE_CIRCLE)
            {
                UnityEngine.Vector3 minPt = new UnityEngine.Vector3(
                    this.Position.x - this.Radius, this.MinHeight, this.Position.z - this.Radius);
                UnityEngine.Vector3 maxPt = new UnityEngine.Vector3(
                    this.Position.x + this.Radius, this.MaxHeight, this.Position.z + this.Radius);

                this.mAABB.center = this.Position;
                this.mAABB.SetMinMax(minPt, maxPt);
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_RECT)
            {
                // Length spans X and Width spans Z, both centred on Position; a length of 4 at x
                // 10 covers 8 to 12.
                UnityEngine.Vector3 minPt = new UnityEngine.Vector3(
                    this.Position.x - (0.5f * this.Length), this.MinHeight, this.Position.z - (0.5f * this.Width));
                UnityEngine.Vector3 maxPt = new UnityEngine.Vector3(
                    this.Position.x + (0.5f * this.Length), this.MaxHeight, this.Position.z + (0.5f * this.Width));

                this.mAABB.center = this.Position;
                this.mAABB.SetMinMax(minPt, maxPt);
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_POLYGON)
            {
                if (this.LstPoints != null && this.LstPoints.Count > 0)
                {
                    // The box starts as a point on the first vertex at mid-height. If it stayed at
                    // the zero box from the reset, each Encapsulate call would also take in the
                    // origin.
                    this.mAABB.center = new UnityEngine.Vector3(
                        this.LstPoints[0].x, 0.5f * (this.MinHeight + this.MaxHeight), this.LstPoints[0].y);
                    for (int i = 0; i < this.LstPoints.Count; ++i)
                    {
                        UnityEngine.Vector3 minPt = new UnityEngine.Vector3(
                            this.LstPoints[i].x, this.MinHeight, this.LstPoints[i].y);
                        UnityEngine.Vector3 maxPt = new UnityEngine.Vector3(
                            this.LstPoints[i].x, this.MaxHeight, this.LstPoints[i].y);
                        this.mAABB.Encapsulate(minPt);
                        this.mAABB.Encapsulate(maxPt);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the base data, then the region values through their setters, which rebuild the
        /// box. The event lists are not copied.
        /// </summary>
        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            UEScnDataRegion regionData = data as UEScnDataRegion;
            if (regionData != null)
            {
                this.RegionShape = regionData.RegionShape;
                this.RegionPKType = regionData.RegionPKType;
                this.Position = regionData.Position;

                this.Radius = regionData.Radius;
                this.Length = regionData.Length;
                this.Width = regionData.Width;
                this.MinHeight = regionData.MinHeight;
                this.MaxHeight = regionData.MaxHeight;

                // The points go into a new list, so the two regions do not share one list.
                int pointCnt = regionData.LstPoints.Count;
                System.Collections.Generic.List<UnityEngine.Vector2> tmpPoints = new System.Collections.Generic.List<UnityEngine.Vector2>();
                for (int i = 0; i < pointCnt; ++i)
                {
                    UnityEngine.Vector2 pos;
                    pos.x = regionData.LstPoints[i].x;
                    pos.y = regionData.LstPoints[i].y;
                    tmpPoints.Add(pos);
                }
                this.LstPoints = tmpPoints;
                
                this.MaxHoldPlayerNum = regionData.MaxHoldPlayerNum;
                this.ControllerID = regionData.ControllerID;
                this.InitValid = regionData.InitValid;
                
                this.EventRequire.CloneData(regionData.EventRequire);
            }
        }

        /// <summary>
        /// Reads the base record first, then the region fields in Save's order. Events are appended
        /// to the existing lists, which are not cleared first.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;

            if (!base.Load(fs, version))
                return false;

            // The shape is read before the geometry, so every setter rebuild uses it. The last
            // rebuild, from LstPoints, sees all the values.
            this.RegionShape = (REGION_SHAPE)fs.Reader.ReadInt32();
            this.RegionPKType = (REGION_PKTYPE)fs.Reader.ReadInt32();
            this.Position = EditSLBinary.LoadVector3(fs);
            this.Radius = fs.Reader.ReadSingle();
            this.Length = fs.Reader.ReadSingle();
            this.Width = fs.Reader.ReadSingle();
            this.MinHeight = fs.Reader.ReadSingle();
            this.MaxHeight = fs.Reader.ReadSingle();

            int pointCnt = fs.Reader.ReadInt32();
            System.Collections.Generic.List<UnityEngine.Vector2> tmpPoints = new System.Collections.Generic.List<UnityEngine.Vector2>();
            for (int i = 0; i < pointCnt; ++i)
            {
                UnityEngine.Vector2 pos;
                pos.x = fs.Reader.ReadSingle();
                pos.y = fs.Reader.ReadSingle();
                tmpPoints.Add(pos);
            }
            this.LstPoints = tmpPoints;

            this.MaxHoldPlayerNum = fs.Reader.ReadInt32();
            this.ControllerID = fs.Reader.ReadUInt32();
            this.InitValid = EditSLBinary.LoadBool(fs);

            this.EventRequire.Load(fs, version);

            REGION_EVENT_TYPE eType;

            // Each event starts with its int32 type, which CreateEvent turns into the matching
            // event class before that class reads its own fields.
            int enterRegionEventCnt = fs.Reader.ReadInt32();
            for (int i = 0; i < enterRegionEventCnt; ++i)
            {
                eType = (REGION_EVENT_TYPE)fs.Reader.ReadInt32();
                UEScnRegionEvent evt = UEScnRegionEvent.CreateEvent(eType);
                // An unknown type leaves no way to read the rest of the record, so Load stops with
                // false. Events read before it stay in the lists.
                if (evt == null)
                {
                    return false;
                }

                evt.Load(fs, version);
                this.LstEnterRegionEvent.Add(evt);
            }

            int leaveRegionEventCnt = fs.Reader.ReadInt32();
            for (int i = 0; i < leaveRegionEventCnt; ++i)
            {
                eType = (REGION_EVENT_TYPE)fs.Reader.ReadInt32();
                UEScnRegionEvent evt = UEScnRegionEvent.CreateEvent(eType);
                if (evt == null)
                {
                    return false;
                }

                evt.Load(fs, version);
                this.LstLeaveRegionEvent.Add(evt);
            }
            
            // Stay events exist only in records newer than version 1.
            if (version > 1)
            {
                int stayRegionEventCnt = fs.Reader.ReadInt32();
                for (int i = 0; i < stayRegionEventCnt; ++i)
                {
                    eType = (REGION_EVENT_TYPE)fs.Reader.ReadInt32();
                    UEScnRegionEvent evt = UEScnRegionEvent.CreateEvent(eType);
                    if (evt == null)
                    {
                        return false;
                    }

                    evt.Load(fs, version);
                    this.LstStayRegionEvent.Add(evt);
                }
            }
            
            return true;
        }

        /// <summary>
        /// Writes the base record, then the region fields and the three event lists in the order
        /// Load reads them.
        /// </summary>
        public override bool Save(UEBinaryFile fs)
        {
            if ( fs == null || fs.Writer == null )
                return false;

            if ( !base.Save(fs) )
                return false;

            fs.Writer.Write((int)this.RegionShape);
            fs.Writer.Write((int)this.RegionPKType);
            EditSLBinary.SaveVector3(fs, this.Position);

            fs.Writer.Write(this.Radius);
            fs.Writer.Write(this.Length);
            fs.Writer.Write(this.Width);
            fs.Writer.Write(this.MinHeight);
            fs.Writer.Write(this.MaxHeight);
            
            fs.Writer.Write(this.LstPoints.Count);
            for (int pointIdx = 0; pointIdx < this.LstPoints.Count; ++pointIdx)
            {
                fs.Writer.Write(this.LstPoints[pointIdx].x);
                fs.Writer.Write(this.LstPoints[pointIdx].y);
            }

            fs.Writer.Write(this.MaxHoldPlayerNum);
            fs.Writer.Write(this.ControllerID);
            EditSLBinary.SaveBool(fs, this.InitValid);

            this.EventRequire.Save(fs);

            fs.Writer.Write(this.LstEnterRegionEvent.Count);
            for (int i = 0; i < this.LstEnterRegionEvent.Count; ++i)
            {
                // The type goes before each event so Load can pick the class to create.
                fs.Writer.Write((int)this.LstEnterRegionEvent[i].EventType);
                this.LstEnterRegionEvent[i].Save(fs);
            }

            fs.Writer.Write(this.LstLeaveRegionEvent.Count);
            for (int i = 0; i < this.LstLeaveRegionEvent.Count; ++i)
            {
                fs.Writer.Write((int)this.LstLeaveRegionEvent[i].EventType);
                this.LstLeaveRegionEvent[i].Save(fs);
            }

            // The stay list is always written, so the output needs a version above 1 when it is
            // read back.
            fs.Writer.Write(this.LstStayRegionEvent.Count);
            for (int i = 0; i < this.LstStayRegionEvent.Count; ++i)
            {
                fs.Writer.Write((int)this.LstStayRegionEvent[i].EventType);
                this.LstStayRegionEvent[i].Save(fs);
            }

            return true;
        }
        
        /// <summary>
        /// Returns whether pos lies inside the region. A 3D region first needs pos inside the
        /// cached box, which checks height; the shape test then uses only x and z.
        /// </summary>
        public bool IsPointIn(UnityEngine.Vector3 pos)
        {
            if (!this.Is2DRegion() && !this.mAABB.Contains(pos))
                return false;

            // 二维判断
            if (this.RegionShape == REGION_SHAPE.SHAPE_CIRCLE)
            {
                // Only X and Z count here; height is left to the box check above, which 2D regions
                // skip.
                UnityEngine.Vector2 offset = new UnityEngine.Vector2(this.Position.x - pos.x, this.Position.z - pos.z);
                return (offset.magnitude <= this.Radius);
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_RECT)
            {
                // Rect.Contains counts the lower x and z edges as inside and the upper ones as
                // outside. With x 10 and length 4, x 8 is in but x 12 is not.
                UnityEngine.Rect square = new UnityEngine.Rect(
                    this.Position.x - (0.5f * this.Length), this.Position.z - (0.5f * this.Width), this.Length, this.Width);
                return square.Contains(new UnityEngine.Vector2(pos.x, pos.z));
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_POLYGON)
            {
                // Casts a ray from pos toward +x and counts the edges it crosses. Edge idx runs
                // from point idx to the next point, wrapping to the first.
                int crossNum = 0;
                for (int idx = 0; idx < this.LstPoints.Count; ++idx)
                {
                    if (this.IsCrossLine(pos.x, pos.z, idx) == true)
                    {
                        crossNum++;
                    }
                }

                // An odd count means inside. For the square (0,0), (4,0), (4,4), (0,4) and the
                // point (2,2), only the edge at x 4 is crossed, so the count is 1 and the point is
                // inside.
                return ((crossNum % 2) > 0);
            }
            return false;
        }

        /// <summary>
        /// Tells whether the ray from (x, y) toward +x crosses edge idx, where y is the world z.
        /// Fewer than two points, or an idx out of range, gives false.
        /// </summary>
        protected bool IsCrossLine(float x, float y, int idx)
        {
            int count = this.LstPoints.Count;
            if (count < 2)
            {
                return false;
            }
            if (idx < 0 || idx >= count)
            {
                return false;
            }

            UnityEngine.Vector2 pre = this.LstPoints[idx];
            UnityEngine.Vector2 cur = this.LstPoints[(idx + 1) % count];

            // A horizontal edge is never counted, which also keeps the slope below from dividing
            // by zero.
            if (pre.y == cur.y)
            {
                return false;
            }
            // An edge that lies fully left of the point, or fully above or below the ray, cannot
            // be hit.
            if (pre.x < x && cur.x < x)
            {
                return false;
            }
            if (pre.y < y && cur.y < y)
            {
                return false;
            }
            if (pre.y > y && cur.y > y)
            {
                return false;
            }
            // When the ray passes through the edge's start vertex, the previous vertex off the ray
            // decides. If that vertex lies on the other side from cur, the outline passes straight
            // through, and only the edge that arrived at the ray counts the crossing. If it lies
            // on the same side, both edges count and the parity stays unchanged.
            if (pre.y == y)
            {
                bool lineEx = false;
                UnityEngine.Vector2 last = UnityEngine.Vector2.zero;
                for (int i = 1; i < count; i++)
                {
                    // Steps backward from the vertex before pre, skipping vertices that also lie
                    // on the ray. If all of them do, the outline lies flat on the ray and the edge
                    // is not counted.
                    last = this.LstPoints[(idx + count - i) % count];
                    if (last.y != y)
                    {
                        lineEx = true;
                        break;
                    }
                }
                if (lineEx == false)
                {
                    return false;
                }
                if ((last.y < y && cur.y > y) || (last.y > y && cur.y < y))
                {
                    return false;
                }
            }

            // Finds where the edge meets the ray by linear interpolation. From (0,0) to (4,4) at y
            // 2, k is 1 and x1 is 2, so a point at x 1 sees a crossing.
            float k = (cur.x - pre.x) / (cur.y - pre.y);
            float x1 = (y - pre.y) * k + pre.x;

            // A crossing exactly at the point or to its left does not count.
            if (x1 <= x)
            {
                return false;
            }

            return true;
        }
    }
}
