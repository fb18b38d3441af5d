/*
 * Stores a handle once in the constructor and returns it unchanged from Handle, which is all
 * IWin32Window asks for.
 */
using System;

namespace BLDC_CTRL1.Common
{
    /// <summary>
    /// 把 WPF 窗口句柄包装成 WinForms 对话框的所有者
    /// </summary>
    public class ForeWindow : System.Windows.Forms.IWin32Window
    {
        private IntPtr handle;

        public ForeWindow(IntPtr handle)
        {
            this.handle = handle;
        }

        public IntPtr Handle
        {
            get
            {
                return this.handle;
            }
        }
    }
}
