/*
 * Appends one timestamped line per call; each call opens and closes the file, creating it when
 * absent.
 */
using System;
using System.IO;

namespace BLDC_CTRL1.Common
{
    /// <summary>
    /// 错误日志，追加到程序目录下的 Error.log
    /// </summary>
    public static class Logger
    {
        public static void WriteError(string text)
        {
            File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "Error.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
        }
    }
}
