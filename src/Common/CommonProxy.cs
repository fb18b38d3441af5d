/*
 * Provides two file-system helpers: one picks the first free default project folder name, the
 * other lists installed IDE versions by scanning IdeRoot.
 */
using System.Collections.Generic;
using System.IO;

namespace BLDC_CTRL1.Common
{
    public class CommonProxy
    {
        /// <summary>
        /// IDE 安装目录，每个版本一个子目录
        /// </summary>
        private const string IdeRoot = @"C:\PADAUK_Tool";

        /// <summary>
        /// 返回路径下还没有同名文件夹的工程名称：Project1、Project2……
        /// </summary>
        public string GetProjectName(string path)
        {
            int i = 1;
            // Counts up from 1 until no folder of that name exists: with Project1 and Project2
            // present it returns Project3, and a plain file named Project1 does not block.
            while (Directory.Exists(Path.Combine(path, "Project" + i)))
            {
                i++;
            }
            return "Project" + i;
        }

        /// <summary>
        /// 本机已安装的 IDE 版本：IdeRoot 下含有 "FPPA IDE.exe" 的子目录名称
        /// </summary>
        public List<string> GetLocalIDE()
        {
            List<string> ides = new List<string>();
            // A missing root yields an empty list rather than an exception.
            if (Directory.Exists(IdeRoot))
            {
                foreach (string dir in Directory.GetDirectories(IdeRoot))
                {
                    if (File.Exists(Path.Combine(dir, "FPPA IDE.exe")))
                    {
                        ides.Add(Path.GetFileName(dir));
                    }
                }
            }
            return ides;
        }
    }
}
