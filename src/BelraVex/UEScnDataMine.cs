/*
 * Holds a mine spawn region: an area plus a list of spawn entries that this object owns as
 * separate copies. CloneData, Load, Save and WriteLog all handle the base data first, then the
 * area, then the entries. The binary layout is therefore base, area, int count, entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 矿的刷新区域: 区域数据和区域里刷的矿
    /// 格式: 基类数据, 区域, int个数, 每个刷矿数据
    /// </summary>
    public class UEScnDataMine : UEScnData
    {
        public UEScnDataMine()
            : base(ScnDataType.SDT_MINE)
        {
            Area = new UEScnMineArea();
            LstGen = new List<UEScnMineAIGen>();
        }

        public UEScnMineArea Area { get; private set; }
        public List<UEScnMineAIGen> LstGen { get; private set; }

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);
            UEScnDataMine src = data as UEScnDataMine;
            if (src == null)
            {
                return;
            }
            // Entries are deep-copied one by one, so the clone shares no entry objects with the
            // source.
            Area.CloneData(src.Area);
            LstGen.Clear();
            for (int i = 0; i < src.LstGen.Count; ++i)
            {
                UEScnMineAIGen gen = new UEScnMineAIGen();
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
                UEScnMineAIGen gen = new UEScnMineAIGen();
                // A failing entry ends the load at once, and the entries read before it stay in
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
                // The result of each entry's Save is not checked; the method reports success once
                // the base and the area are written.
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
