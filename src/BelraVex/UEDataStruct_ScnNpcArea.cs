/*
 * Holds the editor data for an NPC spawn entry and an NPC spawn area, each with CloneData, binary
 * Load and Save, and a text log. UEScnNpcArea also owns the static helpers that turn a stored list
 * of int32 IDs into a comma string and back; the mine area type uses them too. In memory a linked
 * ID string begins with its count, such as "2,5,9". On disk it is a count followed by that many
 * int32 values. UEScnNpcArea.Load uses the version to skip fields that older files lack.
 */
using UnityEngine; 

namespace BelraVex
{
    /// <summary>
    /// One NPC spawn entry, stored as fourteen 4-byte values, 56 bytes per record.
    /// </summary>
    public class UEScnNpcAIGen
    {
        public UEScnNpcAIGen()
        {
        }

        /// <summary>
        /// NPC TID
        /// </summary>
        public uint TID = 1;

        /// <summary>
        /// 数量
        /// </summary>
        public int Num = 1;

        /// <summary>
        /// 刷新时间
        /// </summary>
        public int Refresh = 0;

        /// <summary>
        /// 仇恨度
        /// </summary>
        public int Aggressive = 0;

        /// <summary>
        /// 角度偏离
        /// </summary>
        public float OffsetTrn = 0;

        /// <summary>
        /// 帮助系
        /// </summary>
        public int FacHelper = 0;

        /// <summary>
        /// 接受系
        /// </summary>
        public int FacAccept = 0;

        /// <summary>
        /// 默认帮助系
        /// </summary>
        public int DefFacHelper = 0;

        /// <summary>
        /// 默认接受系
        /// </summary>
        public int DefFacAccept = 0;

        /// <summary>
        /// 移动路线ID
        /// </summary>
        public int PathID = 0;

        /// <summary>
        /// 循环类型
        /// </summary>
        public int LoopType = 0;

        /// <summary>
        /// 速度
        /// </summary>
        public int SpeedFlag = 0;

        /// <summary>
        /// 死亡时延
        /// </summary>
        public int DeadTime = 0;

        /// <summary>
        /// NPC类型
        /// </summary>
        public NpcCreateType NPCType = NpcCreateType.Monster;

        /// <summary>
        /// Copies all fourteen fields from data.
        /// </summary>
        public void CloneData(UEScnNpcAIGen data)
        {
            this.TID = data.TID;
            this.Num = data.Num;
            this.Refresh = data.Refresh;
            this.Aggressive = data.Aggressive;
            this.OffsetTrn = data.OffsetTrn;
            this.FacHelper = data.FacHelper;
            this.FacAccept = data.FacAccept;
            this.DefFacHelper = data.DefFacHelper;
            this.DefFacAccept = data.DefFacAccept;
            this.PathID = data.PathID;
            this.LoopType = data.LoopType;
            this.SpeedFlag = data.SpeedFlag;
            this.DeadTime = data.DeadTime;
            this.NPCType = data.NPCType;
        }

        /// <summary>
        /// Reads the fixed record in Save's order; version is not consulted. Returns false without
        /// reading when there is no stream or reader.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if ( fs == null || fs.Reader == null )
                return false;

            this.TID = fs.Reader.ReadUInt32();
            this.Num = fs.Reader.ReadInt32();
            this.Refresh = fs.Reader.ReadInt32();
            this.Aggressive = fs.Reader.ReadInt32();
            // OffsetTrn is read as a float, matching what Save writes.
            this.OffsetTrn = fs.Reader.ReadSingle();
            this.FacHelper = fs.Reader.ReadInt32();
            this.FacAccept = fs.Reader.ReadInt32();
            this.DefFacHelper = fs.Reader.ReadInt32();
            this.DefFacAccept = fs.Reader.ReadInt32();
            this.PathID = fs.Reader.ReadInt32();
            this.LoopType = fs.Reader.ReadInt32();
            this.SpeedFlag = fs.Reader.ReadInt32();
            this.DeadTime = fs.Reader.ReadInt32();
            // The int32 is cast without a range check, so a value that matches no NpcCreateType
            // member is kept as it is.
            this.NPCType = (NpcCreateType)fs.Reader.ReadInt32();

            return true;
        }

        /// <summary>
        /// Writes the fields in the order Load reads them. Returns false and writes nothing when
        /// there is no stream or writer.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if ( fs == null || fs.Writer == null )
                return false;

            fs.Writer.Write(this.TID);
            fs.Writer.Write(this.Num);
            fs.Writer.Write(this.Refresh);
            fs.Writer.Write(this.Aggressive);
            fs.Writer.Write(this.OffsetTrn);
            fs.Writer.Write(this.FacHelper);
            fs.Writer.Write(this.FacAccept);
            fs.Writer.Write(this.DefFacHelper);
            fs.Writer.Write(this.DefFacAccept);
            fs.Writer.Write(this.PathID);
            fs.Writer.Write(this.LoopType);
            fs.Writer.Write(this.SpeedFlag);
            fs.Writer.Write(this.DeadTime);
            // The enum is written as its int32 value, which Load casts back.
            fs.Writer.Write((int)this.NPCType);
            return true;
        }

        public bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;

            file.WriteLine(this.TID.ToString() + ": " + this.TID);
            file.WriteLine(this.Num.ToString() + ": " + this.Num);
            file.WriteLine(this.Refresh.ToString() + ": " + this.Refresh);
            file.WriteLine(this.Aggressive.ToString() + ": " + this.Aggressive);
            file.WriteLine(this.OffsetTrn.ToString() + ": " + this.OffsetTrn);
            file.WriteLine(this.FacHelper.ToString() + ": " + this.FacHelper);
            file.WriteLine(this.FacAccept.ToString() + ": " + this.FacAccept);
            file.WriteLine(this.DefFacHelper.ToString() + ": " + this.DefFacHelper);
            file.WriteLine(this.DefFacAccept.ToString() + ": " + this.DefFacAccept);
            file.WriteLine(this.PathID.ToString() + ": " + this.PathID);
            file.WriteLine(this.LoopType.ToString() + ": " + this.LoopType);
            file.WriteLine(this.SpeedFlag.ToString() + ": " + this.SpeedFlag);
            file.WriteLine(this.DeadTime.ToString() + ": " + this.DeadTime);
            file.WriteLine(this.NPCType.ToString() + ": " + this.NPCType);
            return true;
        }
    }

    /// <summary>
    /// An NPC spawn area with geometry, spawn limits and linked area IDs. GenID, NPCType, InitGen,
    /// ValidOnce and AttachNum are not part of its binary record.
    /// </summary>
    public class UEScnNpcArea
    {
        public UEScnNpcArea()
        {
        }

        /// <summary>
        /// 区域ID，客户端可见
        /// </summary>
        public uint AreaID = 0;

        /// <summary>
        /// 类型
        /// </summary>
        public NpcGenAreaType AreaType = NpcGenAreaType.Null;

        /// <summary>
        /// 所有刷新NPC数量
        /// </summary>
        public int NumGen = 1;

        /// <summary>
        /// 位置
        /// </summary>
        public UnityEngine.Vector3 Pos = UnityEngine.Vector3.zero;

        /// <summary>
        /// 方向
        /// </summary>
        public UnityEngine.Vector3 Dir = UnityEngine.Vector3.zero;

        /// <summary>
        /// 范围
        /// </summary>
        public UnityEngine.Vector3 Exts = UnityEngine.Vector3.zero;

        /// <summary>
        /// 组类型
        /// </summary>
        public int GroupType = 0;

        /// <summary>
        /// 复活时间
        /// </summary>
        public int AutoRevive = 0;
        
        /// <summary>
        /// NPC 组ID
        /// </summary>
        public int GenID = 0;

        /// <summary>
        /// NPC 挂接控制器组件
        /// </summary>
        public int CtrlKey = 0;

        /// <summary>
        /// NPC emit time limit
        /// </summary>
        public int LifeTime = 0;

        /// <summary>
        /// NPC类型
        /// </summary>
        public NpcCreateType NPCType = NpcCreateType.Monster;

        /// <summary>
        /// 是否开服立刻生成
        /// </summary>
        public bool InitGen = true;

        /// <summary>
        /// 是否只作用一次
        /// </summary>
        public bool ValidOnce = true;

        /// <summary>
        /// 区域最大数量
        /// </summary>
        public int MaxNum = 1;

        /// <summary>
        /// 用于客户端表现的ID，解决区域不同时挂接客户端控制表现和逻辑的问题
        /// </summary>
        public int ExportID = 0;

        /// <summary>
        /// 绑定刷怪区域数量
        /// </summary>
        public int AttachNum = 0;

        /// <summary>
        /// 关联buf区域
        /// </summary>
        public int BufRegion = 0;

        /// <summary>
        /// 绑定的刷怪区域
        /// </summary>
        public string AttachAreaID = "0";

        /// <summary>
        /// 战斗系事件，战斗发布后的执行的动作，关联的动作ID，未战斗前播放
        /// </summary>
        public int StandAction = 0;

        /// <summary>
        /// 巡逻类型，0为单次，1为往返类型
        /// </summary>
        public int Patrol = 0;

        /// <summary>
        /// 是否是两种类型的互斥刷怪点（超大BOSS点）
        /// </summary>
        public bool IsExclusive = false;

        /// <summary>
        /// 进入怪物朝向记录
        /// </summary>
        protected UnityEngine.Vector3 mServerDir = UnityEngine.Vector3.zero;

        /// <summary>
        /// AreaID is not copied, so the target keeps its own ID. NPCType, InitGen, ValidOnce and
        /// GenID also keep their current values.
        /// </summary>
        public void CloneData(UEScnNpcArea data)
        {
            this.AreaType = data.AreaType;
            this.NumGen = data.NumGen;
            this.Pos = data.Pos;
            this.Dir = data.Dir;
            this.Exts = data.Exts;
            this.GroupType = data.GroupType;
            this.AutoRevive = data.AutoRevive;
            this.GenID = data.GenID;
            this.CtrlKey = data.CtrlKey;
            this.LifeTime = data.LifeTime;
            this.MaxNum = data.MaxNum;
            this.ExportID = data.ExportID;
            this.AttachNum = data.AttachNum;
            this.BufRegion = data.BufRegion;
            this.StandAction = data.StandAction;
            this.Patrol = data.Patrol;
            this.AttachAreaID = data.AttachAreaID;
            this.IsExclusive = data.IsExclusive;
        }

        /// <summary>
        /// Version 1 records lack AreaID and IsExclusive, so those two keep their current values
        /// when version is 1 or less. All other fields follow Save's order.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;

            if (version > 1)
            {
                this.AreaID = fs.Reader.ReadUInt32();
            }
            this.AreaType = (NpcGenAreaType)fs.Reader.ReadInt32();
            this.NumGen = fs.Reader.ReadInt32();
            this.Pos = EditSLBinary.LoadVector3(fs);
            this.Dir = EditSLBinary.LoadVector3(fs);
            this.Exts = EditSLBinary.LoadVector3(fs);
            this.GroupType = fs.Reader.ReadInt32();
            this.AutoRevive = fs.Reader.ReadInt32();
            this.CtrlKey = fs.Reader.ReadInt32();
            this.LifeTime = fs.Reader.ReadInt32();
            this.MaxNum = fs.Reader.ReadInt32();
            this.BufRegion = fs.Reader.ReadInt32();
            this.StandAction = fs.Reader.ReadInt32();
            this.Patrol = fs.Reader.ReadInt32();
            // IsExclusive sits between Patrol and ExportID only in records newer than version 1.
            if (version > 1)
            {
                this.IsExclusive = System.Convert.ToBoolean(fs.Reader.ReadInt32());
            }
            this.ExportID = fs.Reader.ReadInt32();
            // The ID list is read back and stored with its leading count, as Save expects.
            string attachIds = UEScnNpcArea.LoadStringIDs(fs, version);
            // With IDs 4, 7 and 12 on disk, attachIds is "4,7,12" and AttachAreaID becomes
            // "3,4,7,12". A count of 0 gives "0".
            this.AttachAreaID = string.IsNullOrEmpty(attachIds) ? "0" : attachIds.Split(',').Length + "," + attachIds;
            return true;
        }

        /// <summary>
        /// Always writes AreaID and IsExclusive, so the output must be read with a version above 1
        /// for the fields to line up.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;

            fs.Writer.Write(this.AreaID);
            fs.Writer.Write((int)this.AreaType);
            fs.Writer.Write(this.NumGen);
            EditSLBinary.SaveVector3(fs, this.Pos);
            EditSLBinary.SaveVector3(fs, this.Dir);
            EditSLBinary.SaveVector3(fs, this.Exts);
            fs.Writer.Write(this.GroupType);
            fs.Writer.Write(this.AutoRevive);
            fs.Writer.Write(this.CtrlKey);
            fs.Writer.Write(this.LifeTime);
            fs.Writer.Write(this.MaxNum);
            fs.Writer.Write(this.BufRegion);
            fs.Writer.Write(this.StandAction);
            fs.Writer.Write(this.Patrol);
            // Stored as int32 1 or 0; Load turns any non-zero value into true.
            fs.Writer.Write(System.Convert.ToInt32(this.IsExclusive));
            fs.Writer.Write(this.ExportID);
            // Ends the record with the counted ID list. The "0" default writes only a count of 0.
            UEScnNpcArea.SaveStringIDs(fs, this.AttachAreaID);
            return true;
        }

        /// <summary>
        /// Writes one line per stored field as the runtime type name and the value, such as
        /// "System.UInt32: 0" for AreaID.
        /// </summary>
        public bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;

            file.WriteLine(this.AreaID.GetType().ToString() + ": " + this.AreaID);
            file.WriteLine(this.AreaType.GetType().ToString() + ": " + this.AreaType);
            file.WriteLine(this.NumGen.GetType().ToString() + ": " + this.NumGen);
            file.WriteLine(this.Pos.GetType().ToString() + ": " + this.Pos);
            file.WriteLine(this.Dir.GetType().ToString() + ": " + this.Dir);
            file.WriteLine(this.Exts.GetType().ToString() + ": " + this.Exts);
            file.WriteLine(this.GroupType.GetType().ToString() + ": " + this.GroupType);
            file.WriteLine(this.AutoRevive.GetType().ToString() + ": " + this.AutoRevive);
            file.WriteLine(this.CtrlKey.GetType().ToString() + ": " + this.CtrlKey);
            file.WriteLine(this.LifeTime.GetType().ToString() + ": " + this.LifeTime);
            file.WriteLine(this.MaxNum.GetType().ToString() + ": " + this.MaxNum);
            file.WriteLine(this.BufRegion.GetType().ToString() + ": " + this.BufRegion);
            file.WriteLine(this.StandAction.GetType().ToString() + ": " + this.StandAction);
            file.WriteLine(this.Patrol.GetType().ToString() + ": " + this.Patrol);
            file.WriteLine(this.IsExclusive.GetType().ToString() + ": " + this.IsExclusive);
            file.WriteLine(this.ExportID.GetType().ToString() + ": " + this.ExportID);
            file.WriteLine(this.AttachAreaID.GetType().ToString() + ": " + this.AttachAreaID);
            return true;
        }

        /// <summary>
        /// Reads an int32 count, then that many int32 IDs, and joins the IDs with commas without
        /// the count. A count of 3 with 4, 7 and 12 gives "4,7,12", and a count of 0 or less gives
        /// an empty string. fs is not checked here; both Load methods that call this check it
        /// first.
        /// </summary>
        public static string LoadStringIDs(UEBinaryFile fs, uint version)
        {
            string ids = string.Empty;
            int idCount = fs.Reader.ReadInt32();

            for (int i = 0; i < idCount; ++i)
            {
                int id = fs.Reader.ReadInt32();
                // Commas go only between IDs, so one ID gives "4" with no trailing comma.
                if(i > 0)
                    ids += ",";

                ids += id;
            }

            return ids;
        }

        /// <summary>
        /// Writes the ID list for a string whose first entry is the count. Returns true when a full
        /// or an empty list was written. On a bad count or bad IDs it writes a single count and
        /// returns false: the count itself when it is below 1, otherwise 0.
        /// </summary>
        public static bool SaveStringIDs(UEBinaryFile fs, string ids)
        {
            if (fs == null || fs.Writer == null)
                return false;
            // A null or empty string writes a count of 0 and counts as success.
            if (string.IsNullOrEmpty(ids))
            {
                fs.Writer.Write(0);
                return true;
            }

            // Empty entries are dropped, so "2,,5,9" splits into "2", "5" and "9", and a string of
            // only commas leaves nothing.
            string[] ss = ids.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            if (ss.Length < 1)
            {
                fs.Writer.Write(0);
                return true;
            }

            // The first entry is the count carried by the in-memory form, not an ID.
            int num = System.Convert.ToInt32(ss[0]);
            // A count below 1 is written as it stands. A reader treats it as an empty list because
            // its loop does not run.
            if (num < 1)
            {
                fs.Writer.Write(num);
                return false;
            }

            // When fewer IDs follow than the count states, as in "3,5,9", a count of 0 is written
            // in place of a partial list.
            if (ss.Length - 1 < num)
            {
                fs.Writer.Write(0);
                return false;
            }

            // Only the stated number of IDs is written. A non-numeric entry writes 0 instead, so
            // the stored list is still readable as empty.
            int[] idList = new int[num];
            // Every ID is converted before anything is written, so a failed conversion leaves
            // nothing but the single count from the catch block.
            try
            {
                for (int i = 1; i <= num; ++i)
                {
                    // Convert.ToInt32 throws on text that is not a number or lies outside the
                    // int32 range, such as "99999999999", and that sends control to the catch
                    // block.
                    idList[i - 1] = System.Convert.ToInt32(ss[i]);
                }
            }
            catch (System.Exception ex)
            {
                UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
                fs.Writer.Write(0);
                return false;
            }

            // The count goes first, then exactly num IDs, so entries past the count are left out:
            // "1,5,9" writes 1 and 5.
            fs.Writer.Write(num);
            for (int i = 0; i < num; ++i)
            {
                fs.Writer.Write(idList[i]);
            }

            return true;
        }
    }
}
