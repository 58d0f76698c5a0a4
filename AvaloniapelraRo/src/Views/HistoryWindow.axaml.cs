/*
 * Code-behind for a history window that makes its own view model its data context and forwards
 * key-up and tap events to it. Closing only hides the window, so the same instance can be shown
 * again.
 */
using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Input;
using AvaloniapelraRo.ViewModels;

namespace AvaloniapelraRo.Views;

public partial class HistoryWindow : Window
{
    public HistoryWindow()
    {
        InitializeComponent();
        DataContext = new HistoryWindowViewModel();
    }

    void Annotation_KeyUpCommand(object? sender, KeyEventArgs e)
    {
        var vm = DataContext as HistoryWindowViewModel;
        // The assert is checked only in debug builds.
        Debug.Assert(vm != null, nameof(vm) + " != null");
        vm.Annotation_KeyUpCommand();
    }
    
    void HistorySelectCommand(object? sender, TappedEventArgs e)
    {
        var vm = DataContext as HistoryWindowViewModel;
        Debug.Assert(vm != null, nameof(vm) + " != null");
        vm.HistorySelect();
    }

    void Window_OnClosing(object? sender, WindowClosingEventArgs e)
    {
        // Cancelling keeps the window and its view model state alive; Hide then removes it from
        // view.
        e.Cancel = true;
        Hide();
    }
}
