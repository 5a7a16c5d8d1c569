/*
 * Converts between '&'-separated asset names, Resources load paths and file paths, and lists the
 * files under a directory. A name becomes a path when the separator is swapped for '/'. A path
 * becomes a name when everything up to "/Resources/" is cut, the extension is dropped and '/' is
 * swapped back to '&'. The last-segment and directory helpers accept '&', '/' and '\\' alike, so
 * they work on both names and paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 资源名和路径的转换: 资源名用'&'分隔目录, 如"Interface&Atlas&Common"对应Resources下的"Interface/Atlas/Common"
    /// </summary>
    public class BelraVexFileUtil
    {
        public const char NAME_SEPARATOR = '&';

        /// <summary>
        /// 下载的包所在目录, 以'/'结尾
        /// </summary>
        public static string BUNDLE_DIRECTORY
        {
            // Built anew on each read from the persistent data path.
            get { return BelraVexRoot.PersistentDataPath + "/Bundle/"; }
        }

        /// <summary>
        /// Resources.Load用的路径
        /// </summary>
        public static string GetResourcesLoadPathByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            // Only '&' is replaced, so a name that already holds '/' passes through unchanged.
            return name.Replace(NAME_SEPARATOR, '/');
        }

        /// <summary>
        /// 资源名对应的相对路径; infullpath时为工程Resources下的完整文件路径
        /// </summary>
        public static string GetPathByName(string name, bool infullpath = false)
        {
            string path = GetResourcesLoadPathByName(name);
            if (infullpath)
            {
                // In the editor Application.dataPath is the project Assets folder, so this yields
                // the full file path under Assets/Resources.
                path = Application.dataPath + "/Resources/" + path;
            }
            return path;
        }

        /// <summary>
        /// 资源名中最后一段, 如"Model&Error&Error.mod"得到"Error.mod"
        /// </summary>
        public static string GetFileNameByPathName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            int index = name.LastIndexOfAny(new char[] { NAME_SEPARATOR, '/', '\\' });
            // With no separator, the whole name is the file name.
            return index < 0 ? name : name.Substring(index + 1);
        }

        /// <summary>
        /// 资源名中目录的部分, 如"Model&Error&Error.mod"得到"Model&Error"
        /// </summary>
        public static string GetFileDirByPathName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            int index = name.LastIndexOfAny(new char[] { NAME_SEPARATOR, '/', '\\' });
            // With no separator there is no directory part, so an empty string comes back.
            return index < 0 ? string.Empty : name.Substring(0, index);
        }

        /// <summary>
        /// 文件路径转成资源名: 取Resources之后的部分, 去掉最后的扩展名, '/'换成'&'
        /// </summary>
        public static string GetPathNameByPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            // Backslashes are normalised first so that Windows paths match "/Resources/".
            string name = path.Replace('\\', '/');
            int index = name.LastIndexOf("/Resources/");
            if (index >= 0)
            {
                name = name.Substring(index + "/Resources/".Length);
            }
            int dot = name.LastIndexOf('.');
            // The extension is cut only when the last dot lies after the last slash, so
            // "Model.v1/Error" keeps its dotted folder. For example,
            // "Assets/Resources/Model/Error/Error.mod" becomes "Model&Error&Error".
            if (dot > name.LastIndexOf('/'))
            {
                name = name.Substring(0, dot);
            }
            return name.Replace('/', NAME_SEPARATOR);
        }

        /// <summary>
        /// 目录下(含子目录)的全部文件, 目录不存在时为null
        /// </summary>
        public static List<string> GetAllFileInPath(string path)
        {
            if (!Directory.Exists(path))
            {
                return null;
            }
            List<string> files = new List<string>(Directory.GetFiles(path, "*", SearchOption.AllDirectories));
            // Ordinal sorting gives the same order on every platform, whatever order the file
            // system enumerates in.
            files.Sort(StringComparer.Ordinal);
            return files;
        }
    }
}
