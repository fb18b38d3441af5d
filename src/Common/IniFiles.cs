/*
 * Edits a Key=Value text file by reading every line, locating the [section] header and key, and
 * writing the whole file back, so nothing is cached and each call sees current contents. Both
 * public methods share the private matchers, which compare names case-insensitively after trimming
 * whitespace.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BLDC_CTRL1.Common
{
    /// <summary>
    /// ini文件读写，[Section] 下的 Key=Value 行
    /// </summary>
    public class IniFiles
    {
        private string path;

        public IniFiles(string iniPath)
        {
            this.path = iniPath;
        }

        /// <summary>
        /// 写入：键已存在时替换其值，否则加在该节最后一行之后；节不存在时加在文件末尾
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            // With no file yet, lines starts empty, the section branch appends a header plus one
            // key, and WriteAllLines creates the file.
            List<string> lines = File.Exists(this.path) ? new List<string>(File.ReadAllLines(this.path)) : new List<string>();
            int sectionLine = lines.FindIndex(line => IsSectionLine(line, section));
            if (sectionLine < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int lastLine = sectionLine;
                // Walks only to the next line beginning with '['; lastLine is the last non-blank
                // line seen, so with the header at 0, keys at 1 and 2 and a blank at 3, a new key
                // lands at 3, before the blank.
                for (int i = sectionLine + 1; i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
                {
                    if (IsKeyLine(lines[i], key))
                    {
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(this.path, lines);
                        return;
                    }
                    if (lines[i].Trim().Length > 0)
                    {
                        lastLine = i;
                    }
                }
                lines.Insert(lastLine + 1, key + "=" + value);
            }
            File.WriteAllLines(this.path, lines);
        }

        /// <summary>
        /// 读取：文件、节或键不存在时返回空字符串
        /// </summary>
        public string IniReadValue(string section, string key)
        {
            if (!File.Exists(this.path))
            {
                return "";
            }
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(this.path))
            {
                if (raw.Trim().StartsWith("["))
                {
                    inSection = IsSectionLine(raw, section);
                }
                else if (inSection && IsKeyLine(raw, key))
                {
                    // The first match in the section wins; the value is everything after the first
                    // '=', trimmed, so 'A = x=y' returns 'x=y'. Lines without '=' or starting with
                    // '=' never match.
                    return raw.Substring(raw.IndexOf('=') + 1).Trim();
                }
            }
            return "";
        }

        private static bool IsSectionLine(string line, string section)
        {
            return string.Equals(line.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsKeyLine(string line, string key)
        {
            int pos = line.IndexOf('=');
            return pos > 0 && string.Equals(line.Substring(0, pos).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
