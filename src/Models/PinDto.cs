/*
 * A plain data record for one chip pin: its name and two function labels.
 */
namespace BLDC_CTRL1.Models
{
    /// <summary>
    /// 芯片引脚：引脚名称、默认功能、复用功能
    /// </summary>
    public class PinDto
    {
        public string PinName { get; set; }

        public string DefName { get; set; }

        public string FucName { get; set; }
    }
}
