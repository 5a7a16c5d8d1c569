/*
 * Stores one dynamic scene object's model path, convex-hull path, convex key, position and facing,
 * and copies, loads and saves them after the base scene data. Load reads exactly the fields Save
 * writes, in the same order, so adding a field means changing both methods.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A dynamic object of the scene data: its model, its convex hull (a file or a key of the
    /// scene's hull data) and where it stands.
    /// </summary>
    public class UEScnDataDynamicObj : UEScnData
    {
        public UEScnDataDynamicObj()
            : base(ScnDataType.SDT_DYNOBJ)
        {
            // Dir starts as the forward axis, so an object built in code faces +Z until its data
            // sets a direction.
            Dir = Vector3.forward;
        }

        public Vector3 Position { get; set; }
        public Vector3 Dir { get; set; }
        public string DynPathName { get; set; }
        public string DynConvexPathName { get; set; }
        public uint ConvexKey { get; set; }

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);
            UEScnDataDynamicObj obj = data as UEScnDataDynamicObj;
            // When data is another kind of scene data, only the base fields are copied.
            if (obj != null)
            {
                Position = obj.Position;
                Dir = obj.Dir;
                DynPathName = obj.DynPathName;
                DynConvexPathName = obj.DynConvexPathName;
                ConvexKey = obj.ConvexKey;
            }
        }

        // The field order must match Save
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;
            Position = EditSLBinary.LoadVector3(fs);
            Dir = EditSLBinary.LoadVector3(fs);
            DynPathName = EditSLBinary.LoadString(fs);
            DynConvexPathName = EditSLBinary.LoadString(fs);
            // The version number is passed only to the base class; these fields are read the same
            // way in every version.
            ConvexKey = fs.Reader.ReadUInt32();
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;
            EditSLBinary.SaveVector3(fs, Position);
            EditSLBinary.SaveVector3(fs, Dir);
            EditSLBinary.SaveString(fs, DynPathName);
            EditSLBinary.SaveString(fs, DynConvexPathName);
            fs.Writer.Write(ConvexKey);
            return true;
        }
    }
}
