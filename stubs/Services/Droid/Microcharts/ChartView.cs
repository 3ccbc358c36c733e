// Stand-in for Microcharts.Droid.ChartView: a view showing a Microcharts chart; it redraws (nothing is
// drawn on the stand-in phone) whenever the chart or one of its properties changes.
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Microcharts.Droid
{
    [Register("microcharts.droid.ChartView")]
    public class ChartView : View
    {
        Chart _chart;

        public ChartView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Chart Chart
        {
            get => _chart;
            set
            {
                if (ReferenceEquals(_chart, value)) return;
                if (_chart != null) _chart.PropertyChanged -= OnChartChanged;
                _chart = value;
                if (_chart != null) _chart.PropertyChanged += OnChartChanged;
                Invalidate();
            }
        }

        void OnChartChanged(object sender, PropertyChangedEventArgs e) => Invalidate();
    }
}
