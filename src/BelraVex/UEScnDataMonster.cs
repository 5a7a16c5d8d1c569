/*
 * Holds a monster spawn region: an NPC area and a list of spawn entries. Copying, loading, saving
 * and logging follow the same path as the mine region: base data, then area, then an int count and
 * the entries. The protected constructor lets a derived class reuse this layout under another
 * scene data type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public enum NpcCreateType
    {
        Monster = 0,
        Npc = 1,
    }

    public enum NpcGenAreaType
    {
        Null = 0,
        Point = 1,
        Area = 2,
    }

    /// <summary>
    /// 怪物刷新区域: 区域数据和区域里刷的怪
    /// 格式: 基类数据, 区域, int个数, 每个刷怪数据
    /// </summary>
    public class UEScnDataMonster : UEScnData
    {
        public UEScnDataMonster()
            : this(ScnDataType.SDT_MONSTER)
        {
        }

        /// <summary>
        /// Builds the area and an empty entry list for any type tag; the public constructor passes
        /// the monster tag.
        /// </summary>
        protected UEScnDataMonster(ScnDataType type)
            : base(type)
        {
            Area = new UEScnNpcArea();
            LstGen = new List<UEScnNpcAIGen>();
        }

        public UEScnNpcArea Area { get; private set; }
        public List<UEScnNpcAIGen> LstGen { get; private set; }

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);
            UEScnDataMonster src = data as UEScnDataMonster;
            if (src == null)
            {
                return;
            }
            // The area is copied into the existing object rather than replaced, so references to
            // this instance's Area keep pointing at it.
            Area.CloneData(src.Area);
            LstGen.Clear();
            for (int i = 0; i < src.LstGen.Count; ++i)
            {
                UEScnNpcAIGen gen = new UEScnNpcAIGen();
                gen.CloneData(src.LstGen[i]);
                LstGen.Add(gen);
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version) || !Area.Load(fs, version))
            {
                return false;
            }
            LstGen.Clear();
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                UEScnNpcAIGen gen = new UEScnNpcAIGen();
                // Stops at the first entry that fails to load, leaving the entries already read in
                // LstGen.
                if (!gen.Load(fs, version))
                {
                    return false;
                }
                LstGen.Add(gen);
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs) || !Area.Save(fs))
            {
                return false;
            }
            fs.Writer.Write(LstGen.Count);
            for (int i = 0; i < LstGen.Count; ++i)
            {
                // Entry save results are not checked.
                LstGen[i].Save(fs);
            }
            return true;
        }

        public override bool WriteLog(UETextFile file)
        {
            if (!base.WriteLog(file))
            {
                return false;
            }
            Area.WriteLog(file);
            for (int i = 0; i < LstGen.Count; ++i)
            {
                LstGen[i].WriteLog(file);
            }
            return true;
        }
    }
}
