/*
 * Holds one gear row as two strings; Gear is a plain auto-property, so only Speed changes go
 * through DoNotify.
 */
using BLDC_CTRL1.Common;

namespace BLDC_CTRL1.Models
{
    /// <summary>
    /// 按键档位与该档的目标输出（转速或占空比）
    /// </summary>
    public class KeySpd : NotifyBase
    {
        public string Gear { get; set; }

        private string speed;
        public string Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
                this.DoNotify();
            }
        }
    }
}
