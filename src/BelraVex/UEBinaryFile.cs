/*
 * Holds one stream at a time, opened either for reading over an in-memory byte array or for
 * writing to a file, and exposes the matching BinaryReader or BinaryWriter. Every Open first
 * closes whatever was open, so after OpenRead the Writer is null and after OpenWrite the Reader is
 * null.
 */
using System;
using System.IO;
using System.Text;

namespace BelraVex
{
    /// <summary>
    /// A binary engine data file (models, actions, scene data): read from bytes already loaded,
    /// or written to a file. Strings use the encoding given at construction.
    /// </summary>
    public class UEBinaryFile
    {
        private Encoding mEncoding;
        private Stream mStream = null;
        private BinaryReader mReader = null;
        private BinaryWriter mWriter = null;

        public UEBinaryFile(Encoding encoding)
        {
            mEncoding = encoding;
        }

        public BinaryReader Reader
        {
            get { return mReader; }
        }

        public BinaryWriter Writer
        {
            get { return mWriter; }
        }

        public bool OpenRead(byte[] data)
        {
            Close();
            // On null data everything stays closed and both Reader and Writer are null.
            if (data == null)
            {
                return false;
            }
            // The false argument makes the stream read-only.
            mStream = new MemoryStream(data, false);
            mReader = new BinaryReader(mStream, mEncoding);
            return true;
        }

        /// <summary>
        /// Creates or truncates the file; OPEN_WRITE_CREATE also creates its folder.
        /// </summary>
        public bool OpenWrite(string path, OPEN_MODE mode)
        {
            Close();
            try
            {
                if (mode == OPEN_MODE.OPEN_WRITE_CREATE)
                {
                    // GetDirectoryName gives an empty string for a bare file name, and then no
                    // folder is created.
                    string dir = Path.GetDirectoryName(path);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }
                // FileMode.Create truncates an existing file; any exception from folder or file
                // creation is logged and leaves everything closed.
                mStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            }
            catch (Exception e)
            {
                UELogMan.LogError("can't open " + path + " for writing: " + e.Message, LoggerFile.LF_DEFAULT);
                return false;
            }
            mWriter = new BinaryWriter(mStream, mEncoding);
            return true;
        }

        public void Close()
        {
            if (mWriter != null)
            {
                // Flushed before the stream closes so that buffered bytes reach the file.
                mWriter.Flush();
            }
            if (mStream != null)
            {
                mStream.Close();
            }
            // Clearing all three lets Close run again without effect and keeps Reader and Writer
            // from handing out closed objects.
            mStream = null;
            mReader = null;
            mWriter = null;
        }
    }
}
