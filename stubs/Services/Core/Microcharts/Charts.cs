// Stand-in for Microcharts (platform-neutral part): chart descriptions. Nothing is drawn; a chart
// raises PropertyChanged when a setting changes so a view can redraw.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using SkiaSharp;

namespace Microcharts
{
    public enum Orientation
    {
        Default = 0,
        Horizontal = 1,
        Vertical = 2,
    }

    public enum LabelMode
    {
        None = 0,
        LeftOnly = 1,
        RightOnly = 2,
        LeftAndRight = 3,
    }

    public class ChartEntry
    {
        public ChartEntry(float? value)
        {
            Value = value;
        }

        public float? Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SKColor Color { get; set; } = SKColors.Black;

        public SKColor TextColor { get; set; } = SKColors.Gray;
    }

    /// <summary>
    /// Unlike the Microcharts Chart, this one has no Draw or DrawContent for painting onto an
    /// SKCanvas, so a view has nothing to render.
    /// </summary>
    public abstract class Chart : INotifyPropertyChanged
    {
        private IEnumerable<ChartEntry> _entries = Enumerable.Empty<ChartEntry>();
        private float _labelTextSize = 16;

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable<ChartEntry> Entries
        {
            get => _entries;
            set => Set(ref _entries, value ?? Enumerable.Empty<ChartEntry>());
        }

        public float LabelTextSize
        {
            get => _labelTextSize;
            set => Set(ref _labelTextSize, value);
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string property = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }

    public class LineChart : Chart
    {
        private Orientation _labelOrientation = Orientation.Default;

        public Orientation LabelOrientation
        {
            get => _labelOrientation;
            set => Set(ref _labelOrientation, value);
        }
    }

    public class DonutChart : Chart
    {
        private LabelMode _labelMode = LabelMode.LeftAndRight;

        public LabelMode LabelMode
        {
            get => _labelMode;
            set => Set(ref _labelMode, value);
        }
    }
}
