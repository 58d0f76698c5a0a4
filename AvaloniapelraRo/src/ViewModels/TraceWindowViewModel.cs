/*
 * Fills two lists from the radio port. Received lines come through the port's InputStream
 * observable. Sent lines are drained from SentQueue by a background thread that SentQueueEvent
 * wakes. Both paths post their adds to the UI thread, where the bound collections live.
 * Model.Radio must exist when this is constructed.
 */
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Threading;
using Avalonia.Threading;
using AvaloniapelraRo.Models;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace AvaloniapelraRo.ViewModels;

/// <summary>
/// Lists what the CAT port sends and what the radio answers; RM meter lines only while ShowRM.
/// </summary>
public partial class TraceWindowViewModel : ReactiveObject
{
    [Reactive] private bool _showRM;

    public TraceWindowViewModel()
    {
        var port = Model.Radio.Port;
        // ShowRM is checked as each line arrives, so RM lines dropped while it was off do not come
        // back when it is turned on.
        port.InputStream
            .Where(s => ShowRM || !s.StartsWith("RM"))
            .Subscribe(s => Dispatcher.UIThread.Post(() => Responses_list.Add(s)));
        new Thread(() =>
        {
            while (true)
            {
                port.SentQueueEvent.WaitOne();
                while (port.SentQueue.TryDequeue(out var s))
                    Dispatcher.UIThread.Post(() => Sent_list.Add(s));
            }
        }) { IsBackground = true }.Start();
    }

    public ObservableCollection<string> Sent_list { get; } = new();

    public ObservableCollection<string> Responses_list { get; } = new();
}
