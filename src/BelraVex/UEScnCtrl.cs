/*
 * Binary and text serialization for scene controller records. UEScnCtrlTime is a calendar-style
 * time in which -1 marks an unset field. UEScnCtrl holds a controller's activation settings plus
 * two such times. UEScnDataVersion gathers format version numbers. UEScnData is the abstract base
 * for scene data entries, with a type fixed at construction, an ID, a name and a bit set. In every
 * class, Load must read fields in exactly the order Save writes them, because the stream holds the
 * values back to back with no markers.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    public class UEScnCtrlTime
    {
        /// <summary>
        /// -1 marks a field as unset; Minutes starts at 0 instead, which matches Clear.
        /// </summary>
        public int Year = -1;
        public int Month = -1;
        public int Week = -1;
        public int Day = -1;
        public int Hours = -1;
        public int Minutes;
  
        public void CloneData(UEScnCtrlTime data)
        {
            Year = data.Year;
            Month = data.Month;
            Week = data.Week;
            Day = data.Day;
            Hours = data.Hours;
            Minutes = data.Minutes;
        }
        /// <summary>
        /// Reads six Int32 values, 24 bytes in all, in the order Save writes them. The version
        /// parameter is accepted but not consulted. The method returns false only when the file or
        /// its reader is missing.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;
            Year = fs.Reader.ReadInt32();
            Month = fs.Reader.ReadInt32();
            Week = fs.Reader.ReadInt32();
            Day = fs.Reader.ReadInt32();
            Hours = fs.Reader.ReadInt32();
            Minutes = fs.Reader.ReadInt32();
            return true;
        }
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            fs.Writer.Write(Year);
            fs.Writer.Write(Month);
            fs.Writer.Write(Week);
            fs.Writer.Write(Day);
            fs.Writer.Write(Hours);
            fs.Writer.Write(Minutes);
            return true;
        }
        /// <summary>
        /// Each line is prefixed with the field's runtime type name, so every line reads like
        /// "System.Int32: -1".
        /// </summary>
        public bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;

            file.WriteLine(Year.GetType().ToString() + ": " + Year);
            file.WriteLine(Month.GetType().ToString() + ": " + Month);
            file.WriteLine(Week.GetType().ToString() + ": " + Week);
            file.WriteLine(Day.GetType().ToString() + ": " + Day);
            file.WriteLine(Hours.GetType().ToString() + ": " + Hours);
            file.WriteLine(Minutes.GetType().ToString() + ": " + Minutes);
            return true;
        }
        public void Clear()
        {
            Year = -1;
            Month = -1;
            Week = -1;
            Day = -1;
            Hours = -1;
            Minutes = 0;
        }
    }

    [UEDisplayName("控制器属性")]
    public class UEScnCtrl
    {
        /// <summary>
        /// Key is saved, loaded and cleared, but CloneData does not copy it.
        /// </summary>
        public int Key;
        public int ControllerID;
        public string Name;
        /// <summary>
        /// Defaults to 1, and Clear restores 1 rather than 0.
        /// </summary>
        public int Actived = 1;
        public int WaitTime;
        public int StopTime;
        public bool ActiveTimeInvalid;
        public bool StopTimeInvalid;
        public UEScnCtrlTime ActiveTime = new UEScnCtrlTime();
        public UEScnCtrlTime CStopTime = new UEScnCtrlTime();
        public int ActiveTimeRange;
        public int RepeatActived;
        public UEScnCtrl()
        {
            ActiveTime.Clear();
            CStopTime.Clear();

        }
        /// <summary>
        /// Copies every field except Key. The two times are copied field by field into this
        /// object's own UEScnCtrlTime instances, so the two controllers never share them.
        /// </summary>
        public void CloneData(UEScnCtrl data)
        {
            ControllerID = data.ControllerID;
            Name = data.Name;
            Actived = data.Actived;
            WaitTime = data.WaitTime;
            StopTime = data.StopTime;
            ActiveTimeInvalid = data.ActiveTimeInvalid;
            StopTimeInvalid = data.StopTimeInvalid;
            ActiveTime.CloneData(data.ActiveTime);
            CStopTime.CloneData(data.CStopTime);
            ActiveTimeRange = data.ActiveTimeRange;
            RepeatActived = data.RepeatActived;
        }
        /// <summary>
        /// The record has a fixed size. Key and ControllerID take 4 bytes each, the name 128, three
        /// Int32 values 12, two flags 8, two times 48 and the last two Int32 values 8, which totals
        /// 212 bytes. The version is passed on to the times and is not otherwise used.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;
            Key = fs.Reader.ReadInt32();
            ControllerID = fs.Reader.ReadInt32();
            // The name fills a fixed 128-byte block in the file's UTF-16, ended by a zero.
            Name = System.Text.Encoding.Unicode.GetString(fs.Reader.ReadBytes(128)).Split('\0')[0];
            Actived = fs.Reader.ReadInt32();
            WaitTime = fs.Reader.ReadInt32();
            StopTime = fs.Reader.ReadInt32();
            // Reads each flag as the inverted Int32 that Save writes.
            ActiveTimeInvalid = fs.Reader.ReadInt32() == 0;
            StopTimeInvalid = fs.Reader.ReadInt32() == 0;
            ActiveTime.Load(fs, version);
            CStopTime.Load(fs, version);
            ActiveTimeRange = fs.Reader.ReadInt32();
            RepeatActived = fs.Reader.ReadInt32();
            return true;
        }
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            fs.Writer.Write(Key);
            fs.Writer.Write(ControllerID);
            // The name goes into the fixed 128-byte block that Load reads, zeros after it.
            byte[] name = new byte[128];
            byte[] chars = System.Text.Encoding.Unicode.GetBytes(Name == null ? string.Empty : Name);
            // A name longer than 64 UTF-16 code units is cut to its first 64. A shorter name
            // leaves the rest of the block as zeros.
            Array.Copy(chars, name, Math.Min(chars.Length, name.Length));
            fs.Writer.Write(name);
            fs.Writer.Write(Actived);
            fs.Writer.Write(WaitTime);
            fs.Writer.Write(StopTime);
            // Writes 1 when the time is valid and 0 when it is flagged invalid, the inverse that
            // Load undoes.
            fs.Writer.Write(Convert.ToInt32(!ActiveTimeInvalid));
            fs.Writer.Write(Convert.ToInt32(!StopTimeInvalid));
            ActiveTime.Save(fs);
            CStopTime.Save(fs);
            fs.Writer.Write(ActiveTimeRange);
            fs.Writer.Write(RepeatActived);
            return true;
        }
        public bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;

            // The Key line uses FullName; the other lines use ToString on the type, which gives
            // the same "System.Int32" text.
            file.WriteLine(Key.GetType().FullName.ToString() + ": " + Key);
            file.WriteLine(ControllerID.GetType().ToString() + ": " + ControllerID);
            if (!string.IsNullOrEmpty(Name))
                file.WriteLine(Name.GetType().ToString() + ": " + Name);
            else
                file.WriteLine("Name: " + Name);
            file.WriteLine(Actived.GetType().ToString() + ": " + Actived);
            file.WriteLine(WaitTime.GetType().ToString() + ": " + WaitTime);
            file.WriteLine(StopTime.GetType().ToString() + ": " + StopTime);
            file.WriteLine(ActiveTimeInvalid.GetType().ToString() + ": " + ActiveTimeInvalid);
            file.WriteLine(StopTimeInvalid.GetType().ToString() + ": " + StopTimeInvalid);
            ActiveTime.WriteLog(file);
            CStopTime.WriteLog(file);
            file.WriteLine(ActiveTimeRange.GetType().ToString() + ": " + ActiveTimeRange);
            file.WriteLine(RepeatActived.GetType().ToString() + ": " + RepeatActived);

            return true;
        }
        /// <summary>
        /// Restores the same values the field initializers give, including Actived = 1 and -1 in
        /// the time fields.
        /// </summary>
        public void Clear()
        {
            Key = 0;
            ControllerID = 0;
            Name = string.Empty;
            Actived = 1;
            WaitTime = 0;
            StopTime = 0;
            ActiveTimeInvalid = false;
            StopTimeInvalid = false;
            ActiveTimeRange = 0;
            RepeatActived = 0;
            ActiveTime.Clear();
            CStopTime.Clear();
        }
    }

    /// <summary>
    /// Version constants for scene data formats, one per data kind.
    /// </summary>
    public class UEScnDataVersion
    {
        //====================================Version List=======================================
        public const uint BEZIER_DATA_VERSION = 4;
        public const uint REGION_DATA_VERSION = 8;
        public const uint MULTI_DATA_VERSION = 3;

        public const uint DYNAMIC_DATA_VERSION = 2;

        public const uint HEIGHTMAP_DATA_VERSION = 1;

        public const uint COLLIDE_DATA_VERSION = 1;

        public const uint ROUTING_DATA_VERSION = 1;

    }

    /// <summary>
    /// Base for scene data entries. DatType can only be set by the constructor. Load and Save
    /// handle ID, a string written through EditSLBinary, and then DatSet, in that order.
    /// </summary>
    public abstract class UEScnData
    {
        public UEScnData(ScnDataType dt)
        {
            DatType = dt;
        }
        public ScnDataType DatType
        {
            get;
            private set;
        }
        public uint ID
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public uint DatSet
        {
            get;
            set;
        }
        /// <summary>
        /// Tests bit number set of DatSet. Example: DatSet = 5, binary 101, gives true for 0 and 2
        /// and false for 1. The shift count is taken modulo 32, so 32 behaves like 0.
        /// </summary>
        public bool IsDataSet(uint set)
        {
            return ((DatSet & (1 << (int)set)) > 0);
        }
        public virtual void UnLoad() { }
        /// <summary>
        /// Copies only Name and DatSet; ID and DatType are left as they were.
        /// </summary>
        public virtual void CloneData(UEScnData data)
        {
            Name = data.Name;
            DatSet = data.DatSet;
        }
        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;
            ID = fs.Reader.ReadUInt32();
            Name = EditSLBinary.LoadString(fs);
            DatSet = fs.Reader.ReadUInt32();
            return true;
        }
        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            fs.Writer.Write(ID);
            EditSLBinary.SaveString(fs, Name);
            fs.Writer.Write(DatSet);
            return true;
        }
        /// <summary>
        /// Each line starts with the value itself rather than a label, so an ID of 7 logs "7: 7".
        /// </summary>
        public virtual bool WriteLog(UETextFile file)
        {
            if (file == null)
                return false;
            file.WriteLine(ID.ToString() + ": " + ID);
            if (!string.IsNullOrEmpty(Name))
                file.WriteLine(Name.ToString() + ": " + Name);
            else
                file.WriteLine("Name: " + Name);
            file.WriteLine(DatSet.ToString() + ": " + DatSet);

            return true;
        }
    }
}
