/*
 * Provides a window for sending typed commands to the radio and clearing the sent and response
 * lists. The constructor takes the shared Model instance and the main window view model from
 * App.Services. It then gives the window its own TraceWindowViewModel before building the
 * controls. Closing only hides the window.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using AvaloniapelraRo.Models;
using AvaloniapelraRo.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace AvaloniapelraRo.Views;

public partial class TraceWindow : Window
{
    private readonly MainWindowViewModel _mwvm;
    private readonly SolidColorBrush ErrorBrush = new(Colors.Red, 1);
    private readonly Model model;
    private readonly RadioModel? radioModel;
    private readonly SolidColorBrush NoErrorBrush = new(Colors.Gray, 1);
    private readonly List<Thread> threads = new();

    public TraceWindow()
    {
        // These asserts apply only in debug builds, and GetRequiredService throws if the view
        // model is not registered.
        Debug.Assert(App.Services != null, "App.Services != null");
        model = Model.Instance;
        Debug.Assert(model != null, "model != null");
        radioModel = model.RadioModel;
        _mwvm = App.Services.GetRequiredService<MainWindowViewModel>();
        // The view model is created per window, so the lists are this window's own.
        DataContext = new TraceWindowViewModel();
        InitializeComponent();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public void LoadedHandler(object sender, RoutedEventArgs routedEventArgs)
    {
    }

    private void CmdButton_Click(object sender, RoutedEventArgs e)
    {
        Debug.Assert(radioModel != null, "parent.radio != null");
        Debug.Assert(Model.Radio != null, "Model.Radio != null");
        // Only a null Text is skipped; an empty string is still passed on as a command.
        if (CmdBox.Text != null)
            Model.Radio.ExecuteCommand(CmdBox.Text, true, 0);
    }

    private void ClearButtonClick(object sender, RoutedEventArgs e)
    {
        // If DataContext is not a TraceWindowViewModel, nothing is cleared.
        var viewModel = DataContext as TraceWindowViewModel;
        viewModel?.Responses_list.Clear();
        viewModel?.Sent_list.Clear();
    }

    private void Window_OnClosing(object? sender, WindowClosingEventArgs e)
    {
        // Cancelling and hiding keeps this instance and its lists alive to be shown again.
        e.Cancel = true;
        Hide();
    }
}
