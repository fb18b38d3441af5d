// Stand-in for the LiveCharts.Wpf chart library, which no package registry here serves. The chart
// is a renderer and is not rebuilt: this is a plain control that takes the chart's place in the
// window and draws nothing.
using System.Windows.Controls;

namespace LiveCharts.Wpf
{
    public class CartesianChart : Control
    {
    }
}
