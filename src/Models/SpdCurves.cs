/*
 * One curve point, with its input and target kept as strings.
 */
namespace BLDC_CTRL1.Models
{
    /// <summary>
    /// 曲线点：输入值与目标输出（转速或占空比）
    /// </summary>
    public class SpdCurves
    {
        public string InSeries { get; set; }

        public string RpmTarget { get; set; }
    }
}
