// Stand-in for the maker's CatsControls library: shows Frequency (Hz) as MHz digits, and the mouse
// wheel over it steps Frequency by 100 Hz a notch.
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;

namespace CatsControls
{
    public class FrequencyDisplay : TextBlock
    {
        public static readonly StyledProperty<int> FrequencyProperty =
            AvaloniaProperty.Register<FrequencyDisplay, int>(nameof(Frequency), defaultBindingMode: BindingMode.TwoWay);

        protected override Type StyleKeyOverride => typeof(TextBlock);

        public int Frequency
        {
            get => GetValue(FrequencyProperty);
            set => SetValue(FrequencyProperty, value);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            // 14074000 Hz is shown as 14.074.000
            if (change.Property == FrequencyProperty)
                Text = $"{Frequency / 1000000}.{Frequency / 1000 % 1000:000}.{Frequency % 1000:000}";
        }

        protected override void OnPointerWheelChanged(PointerWheelEventArgs e)
        {
            base.OnPointerWheelChanged(e);
            Frequency += Math.Sign(e.Delta.Y) * 100;
            e.Handled = true;
        }
    }
}
