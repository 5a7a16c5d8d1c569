/*
 * Writes text files line by line through a single StreamWriter: OpenWrite opens a new file,
 * WriteLine appends lines, and Close flushes and releases the file.
 */
using System;
using System.IO;
using System.Text;

namespace BelraVex
{
    /// <summary>
    /// A UTF-8 text file written line by line (logs and data dumps).
    /// </summary>
    public class UETextFile
    {
        private StreamWriter mWriter = null;

        /// <summary>
        /// Creates or truncates the file; OPEN_WRITE_CREATE also creates its folder.
        /// </summary>
        public bool OpenWrite(string path, OPEN_MODE mode)
        {
            // Any file still open is closed first, so one instance writes at most one file at a
            // time.
            Close();
            try
            {
                if (mode == OPEN_MODE.OPEN_WRITE_CREATE)
                {
                    string dir = Path.GetDirectoryName(path);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }
                // The false argument truncates an existing file, and UTF8Encoding(false) writes no
                // byte order mark.
                mWriter = new StreamWriter(path, false, new UTF8Encoding(false));
            }
            catch (Exception e)
            {
                // On failure mWriter stays null, so later WriteLine calls do nothing.
                UELogMan.LogError("can't open " + path + " for writing: " + e.Message, LoggerFile.LF_DEFAULT);
                return false;
            }
            return true;
        }

        public void WriteLine(string line)
        {
            if (mWriter != null)
            {
                mWriter.WriteLine(line);
            }
        }

        public void Close()
        {
            if (mWriter != null)
            {
                mWriter.Close();
                mWriter = null;
            }
        }
    }
}
