/*
 * Computes the MD5 hash of a stream as a 32-character lowercase hex string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelraVex
{
    /// <summary>
    /// 系统工具
    /// </summary>
    public class UESysUtil
    {
        /// <summary>
        /// 流的md5, 32位小写十六进制
        /// </summary>
        public static string GetMD5Str(Stream stream)
        {
            // ComputeHash reads from the stream's current position to its end, and each of the 16
            // hash bytes becomes two hex digits through x2; for example, 10 becomes 0a.
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(stream);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; ++i)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
