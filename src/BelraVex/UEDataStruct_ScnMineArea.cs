/*
 * Holds the editor data for a mine resource spawn entry and a mine spawn area, and moves each
 * between memory, a binary stream and a text log. Each class pairs a Load and a Save that read and
 * write its fields in one fixed order, so a change to either must be made to both. UEScnMineArea
 * stores its linked area IDs through UEScnNpcArea.LoadStringIDs and SaveStringIDs. In memory it
 * keeps them as a comma string that begins with the count. CloneData copies field values between
 * two existing instances; it does not create one.
 */
namespace BelraVex
{
    /// <summary>
    /// One resource spawn entry. Its binary record is four int32 values followed by one float, 20
    /// bytes in all.
    /// </summary>
    [UEDisplayName("矿物属性")]
    public class UEScnMineAIGen
    {
        public UEScnMineAIGen()
        {
        }

        /// <summary>
        /// 资源类型
        /// </summary>
        public int ResType = 0;

        /// <summary>
        /// NPC模板编号
        /// </summary>
        public int Template = 0;

        /// <summary>
        /// 刷新时间
        /// </summary>
        public int Refresh = 0;

        /// <summary>
        /// 区域中刷新数量
        /// </summary>
        public int Number = 1;

        /// <summary>
        /// 高度偏移
        /// </summary>
        public float HeiOff = 0.0f;
        
        /// <summary>
        /// Copies the five values from data. A null data throws as soon as its first field is read.
        /// </summary>
        public void CloneData(UEScnMineAIGen data)
        {
            this.ResType = data.ResType;
            this.Template = data.Template;
            this.Refresh = data.Refresh;
            this.Number = data.Number;
            this.HeiOff = data.HeiOff;
        }

        /// <summary>
        /// Reads the fields in the same order Save writes them. version is not consulted, so every
        /// file shares this layout. Returns false without reading when there is no stream or
        /// reader.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;

            this.ResType = fs.Reader.ReadInt32();
            this.Template = fs.Reader.ReadInt32();
            this.Refresh = fs.Reader.ReadInt32();
            this.Number = fs.Reader.ReadInt32();
            // HeiOff is read as a float, matching what Save writes.
            this.HeiOff = fs.Reader.ReadSingle();
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;

            fs.Writer.Write(this.ResType);
            fs.Writer.Write(this.Template);
            fs.Writer.Write(this.Refresh);
            fs.Writer.Write(this.Number);
            fs.Writer.Write(this.HeiOff);
            return true;
        }

        /// <summary>
        /// Writes one line per field as the runtime type name and the value, for example
        /// "System.Int32: 1" for a default Number.
        /// </summary>
        public bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;

            file.WriteLine(this.ResType.GetType().ToString() + ": " + this.ResType);
            file.WriteLine(this.Template.GetType().ToString() + ": " + this.Template);
            file.WriteLine(this.Refresh.GetType().ToString() + ": " + this.Refresh);
            file.WriteLine(this.Number.GetType().ToString() + ": " + this.Number);
            file.WriteLine(this.HeiOff.GetType().ToString() + ": " + this.HeiOff);
            return true;
        }
    }

    /// <summary>
    /// A mine spawn area. Load and Save carry its geometry, flags and linked area IDs; GenID and
    /// AttachNum are not part of the binary record.
    /// </summary>
    [UEDisplayName("矿物区域属性")]
    public class UEScnMineArea
    {
        public UEScnMineArea()
        {
        }

        /// <summary>
        /// 数量
        /// </summary>
        public int NumRes = 1;

        /// <summary>
        /// 位置
        /// </summary>
        public UnityEngine.Vector3 Pos;

        /// <summary>
        /// 方向
        /// </summary>
        public UnityEngine.Vector3 Dir = UnityEngine.Vector3.zero;

        /// <summary>
        /// Only x and z are written and read, so y keeps its default of 0 or whatever it held
        /// before Load.
        /// </summary>
        public UnityEngine.Vector3 Exts = new UnityEngine.Vector3(3, 0, 3);


        /// <summary>
        /// 是否开服立刻生成
        /// </summary>
        public bool InitGen = true;

        /// <summary>
        /// 自动出生，重生时间。0代表不自动刷新，复用刷新
        /// </summary>
        public int AutoRevive = 0;

        /// <summary>
        /// 是否只作用一次
        /// </summary>
        public bool ValidOnce = true;

        /// <summary>
        /// NPC 组ID
        /// </summary>
        public int GenID = 0;

        /// <summary>
        /// NPC 挂接控制器组件
        /// </summary>
        public int CtrlKey = 0;

        /// <summary>
        /// 基础刷怪区域中的最大数量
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
        /// 绑定的刷怪区域
        /// </summary>
        public string AttachAreaID = "0";

        /// <summary>
        /// Copies every field listed here, including GenID and AttachNum, which the binary record
        /// leaves out.
        /// </summary>
        public void CloneData(UEScnMineArea data)
        {
            this.NumRes = data.NumRes;
            this.Pos = data.Pos;
            this.Dir = data.Dir;
            this.Exts = data.Exts;
            this.InitGen = data.InitGen;
            this.AutoRevive = data.AutoRevive;
            this.ValidOnce = data.ValidOnce;
            this.GenID = data.GenID;
            this.CtrlKey = data.CtrlKey;
            this.MaxNum = data.MaxNum;
            this.ExportID = data.ExportID;
            this.AttachNum = data.AttachNum;
            this.AttachAreaID = data.AttachAreaID;
        }

        /// <summary>
        /// Reads fields in Save's order up to ExportID, then reads the linked IDs in a form that
        /// depends on version. Exts.y, GenID and AttachNum are left unchanged.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;

            this.NumRes = fs.Reader.ReadInt32();
            this.Pos = EditSLBinary.LoadVector3(fs);
            this.Dir = EditSLBinary.LoadVector3(fs);
            this.Exts.x = fs.Reader.ReadSingle();
            this.Exts.z = fs.Reader.ReadSingle();
            // Any non-zero int32 becomes true and 0 becomes false.
            this.InitGen = System.Convert.ToBoolean(fs.Reader.ReadInt32());
            this.AutoRevive = fs.Reader.ReadInt32();
            this.ValidOnce = System.Convert.ToBoolean(fs.Reader.ReadInt32());
            this.CtrlKey = fs.Reader.ReadInt32();
            this.MaxNum = fs.Reader.ReadInt32();
            this.ExportID = fs.Reader.ReadInt32();
            // From version 3 the linked IDs are kept as a string with its leading count, as Save
            // expects. Older files store an ID list that is read and dropped, so AttachAreaID
            // keeps its current value.
            if (version >= 3)
            {
                string attachIds = UEScnNpcArea.LoadStringIDs(fs, version);
                // For a stored count of 2 with IDs 5 and 9, attachIds is "5,9", which splits into
                // 2 parts and becomes "2,5,9". A count of 0 yields an empty string and so "0".
                this.AttachAreaID = string.IsNullOrEmpty(attachIds) ? "0" : attachIds.Split(',').Length + "," + attachIds;
            }
            else
            {
                // LoadAttachAreaID only moves the stream past the old ID list, which keeps the
                // reader in step with the data that follows.
                this.LoadAttachAreaID(fs, version);
            }
            return true;
        }

        /// <summary>
        /// Writes the same field order Load reads and always ends with the counted ID list, which
        /// matches the version 3 and later read path.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;

            fs.Writer.Write(this.NumRes);
            EditSLBinary.SaveVector3(fs, this.Pos);
            EditSLBinary.SaveVector3(fs, this.Dir);
            fs.Writer.Write(this.Exts.x);
            fs.Writer.Write(this.Exts.z);
            // Booleans are stored as int32 1 or 0, which Load turns back with Convert.ToBoolean.
            fs.Writer.Write(System.Convert.ToInt32(this.InitGen));
            fs.Writer.Write(this.AutoRevive);
            fs.Writer.Write(System.Convert.ToInt32(this.ValidOnce));
            fs.Writer.Write(this.CtrlKey);
            fs.Writer.Write(this.MaxNum);
            fs.Writer.Write(this.ExportID);
			// SaveStringIDs expects the leading count in AttachAreaID. The default "0" writes a
			// count of 0, and "2,5,9" writes 2, 5 and 9.
			UEScnNpcArea.SaveStringIDs(fs, this.AttachAreaID);
            return true;
        }

        public bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;

            file.WriteLine(this.NumRes.GetType().ToString() + ": " + this.NumRes);
            // Vector3 values appear in Unity's own text form, with the components in parentheses.
            file.WriteLine(this.Pos.GetType().ToString() + ": " + this.Pos);
            file.WriteLine(this.Dir.GetType().ToString() + ": " + this.Dir);
            file.WriteLine(this.Exts.x.GetType().ToString() + ": " + this.Exts.x);
            file.WriteLine(this.Exts.z.GetType().ToString() + ": " + this.Exts.z);
            file.WriteLine(this.InitGen.GetType().ToString() + ": " + this.InitGen);
            file.WriteLine(this.AutoRevive.GetType().ToString() + ": " + this.AutoRevive);
            file.WriteLine(this.ValidOnce.GetType().ToString() + ": " + this.ValidOnce);
            file.WriteLine(this.CtrlKey.GetType().ToString() + ": " + this.CtrlKey);
            file.WriteLine(this.MaxNum.GetType().ToString() + ": " + this.MaxNum);
            file.WriteLine(this.ExportID.GetType().ToString() + ": " + this.ExportID);
            file.WriteLine(this.AttachAreaID.GetType().ToString() + ": " + this.AttachAreaID);
            return true;
        }

        /// <summary>
        /// Reads an int32 count and then skips that many int32 IDs; a count of 0 or less reads
        /// nothing more. The caller has already checked fs and its reader.
        /// </summary>
        private bool LoadAttachAreaID(UEBinaryFile fs, uint version)
        {
            int idCount = fs.Reader.ReadInt32();

            for (int i = 0; i < idCount; ++i )
            {
                fs.Reader.ReadInt32();
            }
            
            return true;
        }

        private bool SaveAttachAreaID(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            if (string.IsNullOrEmpty(this.AttachAreaID))
            {
                fs.Writer.Write(0);
                return true;
            }

            string[] ss = this.AttachAreaID.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            if (ss.Length < 1)
            {
                fs.Writer.Write(0);
                return true;
            }

            int num = System.Convert.ToInt32(ss[0]);
            if (num < 1)
            {
                fs.Writer.Write(num);
                return false;
            }

            if (ss.Length - 1 < num)
            {
                fs.Writer.Write(0);
                return false;
            }

            try
            {
                fs.Writer.Write(num);
                for (int i = 1; i < ss.Length; ++i)
                {
                    int id = System.Convert.ToInt32(ss[i]);
                    fs.Writer.Write(id);
                }
            }
            catch (System.Exception ex)
            {
                UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
                return false;
            }

            return true;
        }
    }
}
