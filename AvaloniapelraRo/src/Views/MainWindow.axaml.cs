using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.VisualTree;
using AvaloniapelraRo.Utilities;
using AvaloniapelraRo.Models;
using AvaloniapelraRo.ViewModels;
using CatsControls;
using log4net;
using ReactiveUI;

namespace AvaloniapelraRo.Views
{
    public partial class MainWindow : Window
    {
        private readonly MeterControl.ScaleEntry[] _sMeterScale = 
        {
            new() {Angle = 5, Label = "1"},
            new() {Angle = 15, Label = "3"},
            new() {Angle = 30, Label = "5"},
            new() {Angle = 40, Label = "7"},
            new() {Angle = 50, Label = "9"},
            new() {Angle = 68, Label = "+20"},
            new() {Angle = 83, Label = "+40"},
            new() {Angle = 95, Label = "+60"}
        };
        public static MainWindow? Instance { get; private set; } = null;
        IBrush? _savedBackground;
        private static Action<object> cb;

        public MainWindow()
        {
            MyLogger.Log().Info($"pelraRo (Avalonia) {ConfigurationManager.AppSettings["version"]} Loading");
            InitializeComponent();

#if DEBUG
            this.AttachDevTools(new KeyGesture(Key.D,KeyModifiers.Control));
#endif

            Instance = this;
        }

        private void Window_OnClosing(object? sender, WindowClosingEventArgs e)
        {
            Meter1.StopTimer();
            Meter2.StopTimer();
            if (DataContext is MainWindowViewModel model)
                model.Closing();
        }

        private void Control_OnLoaded(object? sender, RoutedEventArgs routedEventArgs)
        {
             if(!Avalonia.Controls.Design.IsDesignMode)
            {
                if (DataContext is MainWindowViewModel loadedModel)
                    loadedModel.LoadedHandler();

                // Bind VFO Selector
                var model = DataContext as MainWindowViewModel;
                Debug.Assert(model != null, "model != null");
                Meter1.LoadScale(_sMeterScale);
                Meter2.LoadScale(_sMeterScale);
                model.RadioModel.WhenAnyValue(x => x.VFOSelected)
                    .Subscribe(newValue =>
                    {
                        switch (newValue)
                        {
                            case 0:
                                MainSelected.IsChecked = true;
                                break;
                            case 1:
                                SubSelected.IsChecked = true;
                                break;
                        }
                    });

                // Bind syncselector
                model.RadioModel.WhenAnyValue(x => x.SyncMode)
                    .Subscribe(newValue =>
                    {
                        var targetRadioButton = FindRadioButtonByTag(newValue.ToString());
                        if (targetRadioButton != null)
                            targetRadioButton.IsChecked = true; 
                    });
                
                model.RadioModel.WhenAnyValue(x => x.Temperature)
                    .Subscribe(newValue =>
                    {
                        TemperatureLabel.Content = $"{newValue:0}";
                        TemperatureLabel.Background = newValue switch
                        {
                            <= 35 => Brushes.LightGreen,
                            <= 40 => Brushes.Orange,
                            _ => Brushes.Red
                        };
                    });
            }
        }
        
        private void GenericSlider_OnPointerWheelChanged(object? sender, PointerWheelEventArgs e)
        {
            if (sender is Slider slider)
            {
                double delta = e.Delta.Y * slider.SmallChange;
                if (e.KeyModifiers == KeyModifiers.Control)
                    delta *= 5;
                slider.Value = Math.Clamp(slider.Value + delta, slider.Minimum, slider.Maximum);
            }
        }
        
        private RadioButton? FindRadioButtonByTag(string tag)
        {
            return SyncGroupBox.Children.OfType<RadioButton>().FirstOrDefault(rb => rb.Tag?.ToString() == tag);
        }
        
        private void ButtonMute_OnClick(object? sender, RoutedEventArgs e)
        {
            Debug.Assert(Application.Current != null, "Application.Current != null");
            AppThemeing.ApplyTheme();
        }
        
        private void VFOSelected_OnClick(object? sender, RoutedEventArgs e)
        {
            var t = sender as RadioButton;
            var vfoAsString = t?.Tag as string; // returns null if cast fails
            int vfo = int.Parse(vfoAsString);
            var model = DataContext as MainWindowViewModel;
            Debug.Assert(model != null, "model != null");
            model.RadioModel.VFOSelected = vfo;
        }

        private void TXSide_OnClick(object? sender, RoutedEventArgs e)
        {
            var t = sender as RadioButton;
            var side = t?.Tag as string;
            Debug.Assert(side != null, "t != null");
            int s = int.Parse(side);
            var model = DataContext as MainWindowViewModel;
            Debug.Assert(model != null, "model != null");
            model.RadioModel.TxSide = (Side)s;
        }
        
        private void MainShiftSlider_OnDoubleTapped(object? sender, TappedEventArgs tappedEventArgs)
        {
            var vm = DataContext as MainWindowViewModel;
            Debug.Assert(vm != null, "vm != null");
            vm.SetSliderDefault(sender, tappedEventArgs);
        }
        
        private void MainBandSelector_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            BandSelectorItem? added = e.AddedItems.Count > 0 ? e.AddedItems[0] as BandSelectorItem : null;
            BandSelectorItem? removed = null;
            if (e.RemovedItems.Count > 0)
            {
                removed = e.RemovedItems[0] as BandSelectorItem;
            }

            System.Console.WriteLine("MainBandSelector_OnSelectionChanged " + added?.BandName + " " + removed?.BandName);
            var vm = DataContext as MainWindowViewModel;
            Debug.Assert(vm != null, "vm != null");
            vm.ChangeBand(Side.Main,added,removed);
        }

        private void SubBandSelector_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            BandSelectorItem? added = e.AddedItems.Count > 0 ? e.AddedItems[0] as BandSelectorItem : null;
            BandSelectorItem? removed = null;
            if (e.RemovedItems.Count > 0)
            {
                removed = e.RemovedItems[0] as BandSelectorItem;
            }

            System.Console.WriteLine("MainBandSelector_OnSelectionChanged " + added?.BandName + " " + removed?.BandName);
            var vm = DataContext as MainWindowViewModel;
            Debug.Assert(vm != null, "vm != null");
            vm.ChangeBand(Side.Sub, added, removed);
        }

        private void LptButton_OnPointerPressed(object? sender, PointerPressedEventArgs e)
        {
            MyLogger.Log().Debug("In LptButton_OnPointerPressed ");
            _savedBackground = ExtTune.Background;
            ExtTune.Background = Brushes.Red;
            var vm = DataContext as MainWindowViewModel;
            Debug.Assert(vm != null, "vm != null");
            if (sender != null) vm.TuneButtonDown(sender, e);
        }

        private void LptButton_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
        {
            ExtTune.Background = _savedBackground;
            var vm = DataContext as MainWindowViewModel;
            Debug.Assert(vm != null, "vm != null");
            if (sender != null) vm.TuneButtonUp(sender, e);
        }

        private void LptButton_OnClick(object? sender, RoutedEventArgs e)
        {
        }
    }
}
