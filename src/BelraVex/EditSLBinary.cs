/*
 * Reads and writes strings, bools, vectors and colors through a UEBinaryFile's Reader and Writer.
 * Each Load mirrors its Save field by field, so data must be read back in the same order it was
 * written. Nothing here checks types or lengths.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 文件打开方式
    /// </summary>
    public enum OPEN_MODE
    {
        OPEN_READ = 0,
        OPEN_WRITE = 1,         // 写已有的文件
        OPEN_WRITE_CREATE = 2,  // 没有时创建
    }

    /// <summary>
    /// 编辑器数据的读写: 字符串用文件的编码带长度前缀, 向量和颜色为连续的float
    /// </summary>
    public class EditSLBinary
    {
        public static string LoadString(UEBinaryFile fs)
        {
            return fs.Reader.ReadString();
        }

        public static void SaveString(UEBinaryFile fs, string value)
        {
            // Null is written as an empty string, so it loads back as empty rather than null.
            fs.Writer.Write(value == null ? string.Empty : value);
        }

        public static bool LoadBool(UEBinaryFile fs)
        {
            return fs.Reader.ReadBoolean();
        }

        public static void SaveBool(UEBinaryFile fs, bool value)
        {
            fs.Writer.Write(value);
        }

        public static Vector3 LoadVector3(UEBinaryFile fs)
        {
            // Three floats in x, y, z order, matching SaveVector3.
            float x = fs.Reader.ReadSingle();
            float y = fs.Reader.ReadSingle();
            float z = fs.Reader.ReadSingle();
            return new Vector3(x, y, z);
        }

        public static void SaveVector3(UEBinaryFile fs, Vector3 value)
        {
            fs.Writer.Write(value.x);
            fs.Writer.Write(value.y);
            fs.Writer.Write(value.z);
        }

        public static Color LoadColor(UEBinaryFile fs)
        {
            // Four floats in r, g, b, a order, matching SaveColor.
            float r = fs.Reader.ReadSingle();
            float g = fs.Reader.ReadSingle();
            float b = fs.Reader.ReadSingle();
            float a = fs.Reader.ReadSingle();
            return new Color(r, g, b, a);
        }

        public static void SaveColor(UEBinaryFile fs, Color value)
        {
            fs.Writer.Write(value.r);
            fs.Writer.Write(value.g);
            fs.Writer.Write(value.b);
            fs.Writer.Write(value.a);
        }
    }
}
