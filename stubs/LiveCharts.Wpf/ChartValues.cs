// Stand-in for the LiveCharts.Wpf chart library, which no package registry here serves: the
// values a chart draws, an observable list.
using System.Collections.ObjectModel;

namespace LiveCharts
{
    public class ChartValues<T> : ObservableCollection<T>
    {
    }
}
