/*
 * Reads a scene data file and writes a text log of what it read. The file holds a header of six
 * 32-bit values (version and five counts), followed by monster, NPC, mine and controller records.
 * LoadScnData drives the process: Load fills the header, and LoadMultiData reads each record list,
 * sized by that type's count, into a dictionary keyed by type. Controllers are then read into
 * their own list, and the logs are written. Records load with the header's Version.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 编辑器用场景数据头
    /// </summary>
	public class UEScnNpcHeader
	{
        public int Version;
        public int NumMonster;
        public int NumNpc;
        public int NumResArea;
        public int NumDynObj;
        public int NumCtrl;
        /// <summary>
        /// Per-type record lists filled by LoadMultiData. Each type can be added only once, since
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        Dictionary<ScnDataType, List<UEScnData>> mDic = new Dictionary<ScnDataType, List<UEScnData>>();
        List<UEScnCtrl> mCtrlLst = new List<UEScnCtrl>();
		public UEScnNpcHeader()
		{
		}

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;
            // The version argument is not used here; the file's own version is the first header
            // value.
            Version = fs.Reader.ReadInt32();
            NumMonster = fs.Reader.ReadInt32();
            NumNpc = fs.Reader.ReadInt32();
            NumResArea = fs.Reader.ReadInt32();
            NumDynObj = fs.Reader.ReadInt32();
            NumCtrl = fs.Reader.ReadInt32();
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            fs.Writer.Write(Version);
            fs.Writer.Write(NumMonster);
            fs.Writer.Write(NumNpc);
            fs.Writer.Write(NumResArea);
            fs.Writer.Write(NumDynObj);
            fs.Writer.Write(NumCtrl);
            return true;
        }

        public bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;
            // GetType on an int gives System.Int32, so each line reads like "System.Int32: 12"
            // rather than naming the field.
            file.WriteLine(Version.GetType().ToString() + ": " + Version);
            file.WriteLine(NumMonster.GetType().ToString() + ": " + NumMonster);
            file.WriteLine(NumNpc.GetType().ToString() + ": " + NumNpc);
            file.WriteLine(NumResArea.GetType().ToString() + ": " + NumResArea);
            file.WriteLine(NumDynObj.GetType().ToString() + ": " + NumDynObj);
            file.WriteLine(NumCtrl.GetType().ToString() + ": " + NumCtrl);
            return true;
        }

        public bool LoadScnData(UEBinaryFile file, UETextFile tfile)
        {
            // Clearing first lets the same header object be reused. Without it, a second
            // LoadMultiData for a type would throw on the existing key.
            mDic.Clear();
            mCtrlLst.Clear();
            if (!Load(file, 3u))
                return false;
            // Order matters: records follow the header as monsters, service NPCs, mines, then
            // controllers. NumDynObj is read, but no dynamic-object list is loaded here.
            if (!LoadMultiData<UEScnDataMonster>(ScnDataType.SDT_MONSTER, file))
                return false;
            if (!LoadMultiData<UEScnDataNpc>(ScnDataType.SDT_SERVNPC, file))
                return false;
            if (!LoadMultiData<UEScnDataMine>(ScnDataType.SDT_MINE, file))
                return false;

            for (int i = 0; i < NumCtrl; i++)
            {
                UEScnCtrl ctrl = new UEScnCtrl();
                if (!ctrl.Load(file, (uint)Version))
                    return false;
                mCtrlLst.Add(ctrl);
            }
            // Logs are written only after every section has loaded; a failed section returns false
            // before this point.
            WriteLog(tfile);
            WriteLogForData(ScnDataType.SDT_MONSTER, tfile);
            WriteLogForData(ScnDataType.SDT_SERVNPC, tfile);
            WriteLogForData(ScnDataType.SDT_MINE, tfile);
            tfile.WriteLine("type: " + ScnDataType.SDT_CONTROL);
            for (int i = 0; i < mCtrlLst.Count; i++)
            {
                mCtrlLst[i].WriteLog(tfile);
            }
            return true;
        }


		public bool LoadMultiData<T>(ScnDataType type, UEBinaryFile file) where T : UEScnData , new ()
		{
            int num = 0;
            // Types without a count, such as SDT_CONTROL, get zero records and still store an
            // empty list.
            switch (type)
            {
                case ScnDataType.SDT_MONSTER:
                    num = NumMonster;
                    break;
                case ScnDataType.SDT_MINE:
                    num = NumResArea;
                    break;
                case ScnDataType.SDT_SERVNPC:
                    num = NumNpc;
                    break;
                case ScnDataType.SDT_DYNOBJ:
                    num = NumDynObj;
                    break;
                default:
                    break;
            }

            List<UEScnData> lstData = new List<UEScnData>();
            for (int i = 0; i < num; i++)
            {
                T data = new T();
                // When a record fails to load, the method returns before mDic.Add, so the type
                // gets no entry and WriteLogForData later returns false for it.
                if (!data.Load(file, (uint)Version))
                    return false;
                lstData.Add(data);
            }
            mDic.Add(type, lstData);

            return true;
		}

        public bool WriteLogForData(ScnDataType type, UETextFile file)
        {
            // TryGetValue overwrites this new list, and a missing type returns false with nothing
            // written.
            List<UEScnData> lstData = new List<UEScnData>();
            if (!mDic.TryGetValue(type, out lstData))
                return false;

            file.WriteLine("type: " + type.ToString());
            foreach (var data in lstData)
            {
                data.WriteLog(file);
            }
            file.WriteLine(System.String.Empty);
            return true;
        }
	}
}
