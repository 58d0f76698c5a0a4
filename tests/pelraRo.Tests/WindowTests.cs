/*
 * View-model checks against the shared App fixture. They cover the trace window's sent and
 * received lists, and the history window's capture, annotation, retuning and clearing of
 * frequencies.
 */
using AvaloniapelraRo.Models;
using AvaloniapelraRo.ViewModels;
using Xunit;
using static pelraRo.Tests.AppFixture;

namespace pelraRo.Tests;

[Collection("App")]
public class WindowTests(AppFixture app)
{
    [Fact]
    public void TraceListsWhatIsSentAndAnsweredAndRmOnlyWhenAsked()
    {
        var trace = app.Run(() => new TraceWindowViewModel());
        Model.Radio.ExecuteCommand("FA;", true);
        WaitFor(() => trace.Sent_list.Contains("FA;") && trace.Responses_list.Any(r => r.StartsWith("FA0")));
        // The pause gives RM replies time to arrive, so their absence shows they stay hidden until
        // ShowRM is set.
        Thread.Sleep(2500);
        Assert.DoesNotContain(trace.Responses_list, r => r.StartsWith("RM"));
        trace.ShowRM = true;
        WaitFor(() => trace.Responses_list.Any(r => r.StartsWith("RM0")));
    }

    [Fact]
    public void HistoryListsAHeldFrequencyAndAnnotatesTunesToAndClearsIt()
    {
        var history = app.Run(() => new HistoryWindowViewModel());
        app.RadioModel.FrequencySub = 7050000;
        // The sub frequency has to be held before it enters history, so this wait gets the longer
        // limit of 12.
        WaitFor(() => history.History.Any(h => h.Frequency == 7050000), 12);
        var entry = history.History.First(h => h.Frequency == 7050000);
        Assert.Equal('1', entry.mode_c);

        history.SelectedEntry = entry;
        history.Annotation = "EA8 calling";
        history.AnnotateCommand();
        Assert.Equal("EA8 calling", history.History.First(h => h.Frequency == 7050000).Annotation);

        history.HistorySelect();
        Assert.Equal(7050000, app.RadioModel.FrequencyMain);
        Assert.Equal('1', app.RadioModel.ModeMain);
        // Selecting the entry must reach the radio itself: FA; must answer 7050000 and MD0; must
        // answer mode 1.
        WaitFor(() => app.Ask("FA;") == "FA007050000;" && app.Ask("MD0;") == "MD01;");

        history.ClearCommand();
        Assert.Empty(history.History);
    }
}
