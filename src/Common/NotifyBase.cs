/*
 * Gives view-model classes a shared PropertyChanged event so data bindings refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BLDC_CTRL1.Common
{
    /// <summary>
    ///  基类，视图属性
    ///  调用 DoNotify 方法，会通知绑定该属性的UI，刷新属性值
    /// </summary>
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no argument, CallerMemberName fills propName with the calling member's name, such
        /// as the property whose setter calls this.
        /// </summary>
        public void DoNotify([CallerMemberName]string propName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
