/*
 * Code-behind for a window that only loads its XAML-defined content when constructed.
 */
using System.Windows;

namespace BLDC_CTRL1.Views
{
    /// <summary>
    /// WinVsense.xaml 的交互逻辑
    /// </summary>
    public partial class WinVsense : Window
    {
        public WinVsense()
        {
            InitializeComponent();
        }
    }
}
