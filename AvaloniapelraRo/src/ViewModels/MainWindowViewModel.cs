/*
 * Binds the main window to the shared RadioModel and to the Model singleton. Most commands forward
 * to Model.Radio through a null-conditional call, so they do nothing while there is no radio. The
 * constructor reads Model.Instance.RadioModel and the band limits, so this view model must be
 * resolved after the model exists. LoadedHandler loads the model and makes it ready before it may
 * power the radio on. Closing may power the radio off before it closes the model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Threading;
using AvaloniapelraRo.Models;
using AvaloniapelraRo.Views;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace AvaloniapelraRo.ViewModels;

public partial class MainWindowViewModel : ReactiveObject, IMainWindowViewModel
{
    [Reactive] private bool _powerState;

    public MainWindowViewModel()
    {
        RadioModel = Model.Instance.RadioModel!;
        // The band list is built once, in band-table order, so later changes to the model's band
        // limits are not seen here.
        Bands = Model.Instance._bandLimits.Select(b => new BandSelectorItem(b.BandName, b.BandSelector)).ToList();
    }

    public RadioModel RadioModel { get; }

    public List<BandSelectorItem> Bands { get; }

    /// <summary>Mode characters with the names of the history list's table.</summary>
    public Dictionary<char, string> Modes { get; } =
        "123456789ABCDEF".ToDictionary(c => c, c => new HistoryEntry(0, c, default).Mode);

    /// <summary>
    /// These tables map CAT parameter characters to the labels shown. A character missing from a
    /// table has no label; for example, Roofings covers only '6' to 'A'.
    /// </summary>
    public Dictionary<char, string> Antennas { get; } = new() { ['1'] = "ANT1", ['2'] = "ANT2", ['3'] = "ANT3" };
    public Dictionary<char, string> Attenuators { get; } = new() { ['0'] = "OFF", ['1'] = "6dB", ['2'] = "12dB", ['3'] = "18dB" };
    public Dictionary<char, string> Amps { get; } = new() { ['0'] = "IPO", ['1'] = "AMP1", ['2'] = "AMP2" };
    public Dictionary<char, string> Agcs { get; } = new() { ['0'] = "OFF", ['1'] = "FAST", ['2'] = "MID", ['3'] = "SLOW", ['4'] = "AUTO" };
    public Dictionary<char, string> Roofings { get; } = new() { ['6'] = "12k", ['7'] = "3k", ['8'] = "1.2k", ['9'] = "600", ['A'] = "300" };

    /// <summary>
    /// Window size is read from the configuration on every get.
    /// </summary>
    public int WindowWidth => Model.Config.Window.Width;
    public int WindowHeight => Model.Config.Window.Height;

    public int VoxSource
    {
        get => 0;
        // A set sends the value to the radio as its decimal text, so 1 is sent as "1".
        set => Model.Radio?.SetVoxSource(value.ToString());
    }

    /// <summary>
    /// PowerState holds the wanted state, so callers set it before calling this, as LoadedHandler
    /// does.
    /// </summary>
    public void TogglePowerButton() => RadioModel.TogglePower(PowerState);

    /// <summary>
    /// The work is marshalled to the UI thread, so this can be called from any thread. The task
    /// completes with the dialog's result once the modal dialog closes. MainWindow.Instance must be
    /// set.
    /// </summary>
    public Task<bool> ShowCustomDialog(string message) => Dispatcher.UIThread.InvokeAsync(async () =>
    {
        var dialog = new CustomDialogue(message);
        await dialog.ShowDialog(MainWindow.Instance!);
        return dialog.DialogResult;
    });

    public void LoadedHandler()
    {
        // The model is loaded and made ready before the radio is powered on.
        Model.Instance.LoadedHandler();
        Model.Instance.ReadyToRun();
        if (Model.Config.PowerManagement.OnAtStart)
        {
            PowerState = true;
            TogglePowerButton();
        }
    }

    public void Closing()
    {
        // The radio is powered off only when configured to be and when the switch is on.
        // Model.Instance.Closing runs in either case.
        if (Model.Config.PowerManagement.OffAtEnd && PowerState)
            Model.Radio?.PowerOn(false);
        Model.Instance.Closing();
    }

    public void SetSliderDefault(object? sender, TappedEventArgs e)
    {
        // A tap resets a slider to 0, and any other sender is ignored.
        if (sender is Slider slider) slider.Value = 0;
    }

    /// <summary>A cleared selection selects no band.</summary>
    public void ChangeBand(Side side, BandSelectorItem? added, BandSelectorItem? removed)
    {
        // Only the added item is used; removed is never read.
        if (added != null) Model.Instance.SelectBand(side, added.BandSelector!);
    }

    /// <summary>
    /// Pressing keys the transmitter and releasing unkeys it. The event arguments are not read, so
    /// the tests pass null.
    /// </summary>
    public void TuneButtonDown(object sender, PointerPressedEventArgs e) => RadioModel.SetTx(true);

    public void TuneButtonUp(object sender, PointerReleasedEventArgs e) => RadioModel.SetTx(false);

    /// <summary>
    /// Each call resolves the window from App.Services, so whether a new window is made depends on
    /// how it was registered.
    /// </summary>
    public void ShowTraceWindow() => App.Services!.GetRequiredService<TraceWindow>().Show();

    public void ShowHistoryWindow() => App.Services!.GetRequiredService<HistoryWindow>().Show();

    public void SwapVfos() => Model.Radio?.SwapVFOs();

    public void SetTuner() => Model.Radio?.SetInternalTuner(RadioModel.AtuStatus);

    public void InternalTune() => Model.Radio?.InternalTune();

    public void ZinMain() => Model.Radio?.ZinMain();

    public void ToggleCwSpot() => RadioModel.CwSpot = !RadioModel.CwSpot;

    /// <summary>
    /// Only the first character of mode is sent, and an empty string throws.
    /// </summary>
    public void SetSync(string mode) => Model.Radio?.SetSynch(mode[0]);
}
