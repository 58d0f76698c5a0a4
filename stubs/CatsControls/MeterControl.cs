// Stand-in for the maker's CatsControls library, which no registry serves: a needle meter with the
// members pelraRo's main window uses (Value, Damping, ScaleEntry, LoadScale, StopTimer).
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Threading;

namespace CatsControls
{
    public class MeterControl : Control
    {
        public static readonly StyledProperty<double> ValueProperty =
            AvaloniaProperty.Register<MeterControl, double>(nameof(Value));

        public static readonly StyledProperty<bool> DampingProperty =
            AvaloniaProperty.Register<MeterControl, bool>(nameof(Damping));

        private readonly DispatcherTimer _timer;
        private ScaleEntry[] _scale = Array.Empty<ScaleEntry>();
        private double _needle;

        public MeterControl()
        {
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(50), DispatcherPriority.Render, (_, _) => MoveNeedle());
            _timer.Start();
        }

        /// <summary>Reading, 0 to 100 across the scale.</summary>
        public double Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>When set, the needle moves a fifth of the way toward Value at each tick.</summary>
        public bool Damping
        {
            get => GetValue(DampingProperty);
            set => SetValue(DampingProperty, value);
        }

        public void LoadScale(ScaleEntry[] scale)
        {
            _scale = scale;
            InvalidateVisual();
        }

        public void StopTimer() => _timer.Stop();

        private void MoveNeedle()
        {
            var target = Math.Clamp(Value, 0, 100);
            var next = Damping ? _needle + (target - _needle) / 5 : target;
            if (Math.Abs(next - _needle) < 0.01) return;
            _needle = next;
            InvalidateVisual();
        }

        /// <summary>A scale position of 0 to 100 sweeps from 50 degrees left of upright to 50 right.</summary>
        private Point PointAt(Point pivot, double radius, double position)
        {
            var radians = (position - 50) * Math.PI / 180;
            return new Point(pivot.X + radius * Math.Sin(radians), pivot.Y - radius * Math.Cos(radians));
        }

        public override void Render(DrawingContext context)
        {
            var bounds = Bounds;
            context.FillRectangle(Brushes.Beige, new Rect(bounds.Size));
            var pivot = new Point(bounds.Width / 2, bounds.Height - 4);
            var radius = Math.Min(bounds.Width / 2, bounds.Height) - 16;
            foreach (var entry in _scale)
            {
                var text = new FormattedText(entry.Label, System.Globalization.CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight, Typeface.Default, 10, Brushes.Black);
                var at = PointAt(pivot, radius + 6, entry.Angle);
                context.DrawText(text, new Point(at.X - text.Width / 2, at.Y - text.Height / 2));
            }
            context.DrawLine(new Pen(Brushes.Red, 2), pivot, PointAt(pivot, radius, _needle));
        }

        public class ScaleEntry
        {
            public double Angle { get; set; }
            public string Label { get; set; } = "";
        }
    }
}
