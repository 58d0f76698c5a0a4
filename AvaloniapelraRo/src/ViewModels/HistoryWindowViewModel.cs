using System.Collections.ObjectModel;
using AvaloniapelraRo.Models;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace AvaloniapelraRo.ViewModels;

public partial class HistoryWindowViewModel : ReactiveObject
{
    [Reactive] private HistoryEntry? _selectedEntry;
    [Reactive] private string _annotation = "";
    [Reactive] private int _historyTimeout = FTdx101D.HistoryDelay;

    /// <summary>The radio's history list itself, not a copy.</summary>
    public ObservableCollection<HistoryEntry> History => FTdx101D.History;

    public static void Add(HistoryEntry entry) => FTdx101D.History.Add(entry);

    /// <summary>
    /// Annotates the selected entry. The list shows entries as they were when they were put in it,
    /// so the entry is put back annotated in its place.
    /// </summary>
    public void AnnotateCommand()
    {
        var entry = SelectedEntry;
        if (entry == null) return;
        var annotated = new HistoryEntry(entry.Frequency, entry.mode_c, entry.Time) { Annotation = Annotation };
        History[History.IndexOf(entry)] = annotated;
        SelectedEntry = annotated;
    }

    /// <summary>Tunes the main VFO to the selected entry's frequency and mode.</summary>
    public void HistorySelect()
    {
        var entry = SelectedEntry;
        if (entry == null) return;
        var radio = Model.Instance.RadioModel!;
        radio.FrequencyMain = entry.Frequency;
        radio.ModeMain = entry.mode_c;
    }

    public void ClearCommand() => Model.Radio?.ClearHistory();

    public void SetHistoryTimeoutCommand() => Model.Radio?.SetHistoryTimeout(HistoryTimeout);

    /// <summary>The typed text reaches Annotation through its binding; Annotate writes it.</summary>
    public void Annotation_KeyUpCommand()
    {
    }
}
