/*
 * Splits a path into its names and rebuilds it with single forward slashes. GetDirectoryName cuts
 * on both '/' and '\', trims each piece and drops empty ones. DeleteSeparator then puts a '/'
 * before each name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ImageCutAndZoom.Common.Utility
{
    /// <summary>
    /// 路径工具
    /// </summary>
    public class PathUtil
    {
        /// <summary>
        /// 消除无谓的分隔符，比如//web/uploads//test.gif将转换成/web/uploads/test.gif
        /// 不支持带有协议的路径
        /// </summary>
        public static string DeleteSeparator(string path)
        {
            List<string> directoryNames = GetDirectoryName(path);

            // A path that is empty or holds only separators gives no names, so the result is an
            // empty string.
            StringBuilder newPath = new StringBuilder();
            foreach (string s in directoryNames)
            {
                newPath.Append("/");
                newPath.Append(s);
            }
            return newPath.ToString();
        }

        /// <summary>
        /// 得到所有的文件和文件夹名称
        /// 文件路径格式举例:"/web/uploads/test.gif";
        /// 文件路径格式举例:"test.gif";
        /// 文件夹格式:"web/uploads/";
        /// </summary>
        public static List<string> GetDirectoryName(string path)
        {
            List<string> arrayList = new List<string>();
            int lastIndex = 0;
            // For example, "//web/uploads//test.gif" gives web, uploads and test.gif, because the
            // empty text between adjacent slashes is dropped.
            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] == '/' || path[i] == '\\')
                {
                    if (i + 1 == lastIndex)
                    {
                        lastIndex = i + 1;
                        continue;
                    }
                    string str = path.Substring(lastIndex, i - lastIndex).Trim();
                    if (!string.IsNullOrEmpty(str))
                        arrayList.Add(str);
                    lastIndex = i + 1;
                }
            }
            // Text after the last separator, such as a file name, has no slash after it, so it is
            // added here.
            if (lastIndex < path.Length)
            {
                string str = path.Substring(lastIndex, path.Length - lastIndex).Trim();
                if (!string.IsNullOrEmpty(str))
                    arrayList.Add(str);
            }
            return arrayList;
        }
    }
}
