/*
 * Keeps key=value lines grouped under [section] headers in a text file, using only managed file
 * calls. Each call rereads the whole file, and Writue rewrites it whole, so the path is the only
 * state kept between calls. KeyOf is the one rule both methods use to decide which key a line
 * holds.
 */
using System.Collections.Generic;
using System.IO;

namespace WordDown
{
    /// <summary>
    /// 读写INI配置文件(托管代码实现,不依赖kernel32)
    /// </summary>
    public class Ini
    {
        private string sPath;

        public Ini(string sIniPath)
        {
            sPath = sIniPath;
        }

        /// <summary>
        /// 写入键值,节或键不存在时添加
        /// </summary>
        public void Writue(string sSection, string sKey, string sValue)
        {
            // A missing file starts as an empty list, so the first write creates the file with
            // just this section and key.
            List<string> lines = File.Exists(sPath) ? new List<string>(File.ReadAllLines(sPath)) : new List<string>();
            // Headers match only after trimming and with exact case; if a section repeats, the
            // first header wins.
            int iSection = lines.FindIndex(l => l.Trim() == "[" + sSection + "]");
            if (iSection < 0)
            {
                lines.Add("[" + sSection + "]");
                iSection = lines.Count - 1;
            }
            // The scan stops at the next header line, so i ends where a new key belongs: at the
            // end of this section, before the next one.
            int i = iSection + 1;
            for (; i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
            {
                if (KeyOf(lines[i]) == sKey)
                {
                    lines[i] = sKey + "=" + sValue;
                    File.WriteAllLines(sPath, lines);
                    return;
                }
            }
            // Example: for lines [A], x=1, [B] and a new key y in A, the loop stops at i=2, and
            // y=... goes in before [B].
            lines.Insert(i, sKey + "=" + sValue);
            File.WriteAllLines(sPath, lines);
        }

        /// <summary>
        /// 读取键值,文件、节或键不存在时返回空字符串
        /// </summary>
        public string ReadValue(string sSection, string sKey)
        {
            if (!File.Exists(sPath))
            {
                return "";
            }
            bool bInSection = false;
            foreach (string line in File.ReadAllLines(sPath))
            {
                if (line.Trim().StartsWith("["))
                {
                    // Each header line decides whether the lines after it belong to the wanted
                    // section.
                    bInSection = line.Trim() == "[" + sSection + "]";
                }
                else if (bInSection && KeyOf(line) == sKey)
                {
                    // Only the first '=' splits the line, so a value may contain '='. For example,
                    // "k = a=b" returns "a=b".
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return "";
        }

        private static string KeyOf(string sLine)
        {
            int i = sLine.IndexOf('=');
            return i < 0 ? null : sLine.Substring(0, i).Trim();
        }
    }
}
