/*
 * Maps user defaults onto the User section of UserConfig.ini through IniFiles, resolved against
 * the application base directory.
 */
using System;

namespace BLDC_CTRL1.Common
{
    /// <summary>
    /// 用户默认设置，保存在程序目录下的 UserConfig.ini
    /// </summary>
    public class InitializeConfig
    {
        private IniFiles ini = new IniFiles(AppDomain.CurrentDomain.BaseDirectory + "UserConfig.ini");

        public string GetProjectPath()
        {
            return this.ini.IniReadValue("User", "ProjectPath");
        }

        public void SetProjectPath(string path)
        {
            this.ini.IniWriteValue("User", "ProjectPath", path);
        }

        public bool GetIsOnBoard()
        {
            // Exact, case-sensitive match: 'true' or a missing key both read as false.
            return this.ini.IniReadValue("User", "IsOnBoard") == "True";
        }
    }
}
