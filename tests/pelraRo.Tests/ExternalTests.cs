/*
 * Tests the running app's links to outside programs: the two virtual serial ports and the
 * named-pipe RPC used by a companion screen. The tests act through the fixture's test radio and
 * pty readers. They wait with WaitFor rather than asserting at once, because replies arrive on
 * other threads.
 */
using System.Collections.Concurrent;
using System.IO.Pipes;
using _calnoTo.Utilities;
using AvaloniapelraRo.Models;
using StreamJsonRpc;
using Xunit;
using static pelraRo.Tests.AppFixture;

namespace pelraRo.Tests;

[Collection("App")]
public class ExternalTests(AppFixture app)
{
    [Fact]
    public void AVirtualPortGetsTheAnswersToItsQueriesAndRelaysAutoInformationWhenAsked()
    {
        var logger = app.ExternalProgram1;
        var other = app.ExternalProgram2;
        logger.Write("ID;");
        WaitFor(() => logger.Received.Contains("ID0681;"));
        // The assertion uses Equal, not Contains: before this port asks for AI1, nothing but its
        // own answer may reach it.
        Assert.Equal("ID0681;", logger.Received);

        logger.Write("AI1;");
        WaitFor(() => logger.Received.Contains("AI1;"));
        WaitFor(() => logger.Received.Contains("RM0"));
        // The second port never asked for auto-information, so the meter lines relayed to the
        // first port must not reach it.
        Assert.Equal("", other.Received);

        // Queries written while the radio's lines are relayed to the port reach the radio whole.
        for (var i = 0; i < 50; i++)
        {
            app.FromRadio("RM0123000;RM0123000;RM0123000;");
            logger.Write("ID;");
            Thread.Sleep(20);
        }
        // The count of 51 is the first ID query plus one for each of the 50 loop passes, so every
        // query written during relaying was answered.
        WaitFor(() => logger.Received.Split("ID0681;").Length - 1 == 51);
    }

    [Fact]
    public async Task TheCompanionScreenTunesOverThePipeAndHearsScopeChangesAfterConnectBack()
    {
        // The reverse pipe server exists and is already waiting before ConnectBack is called, so
        // the app's connect-back finds it.
        using var reverse = new NamedPipeServerStream("CatsRPCServerReverse", PipeDirection.InOut, 1,
            PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        var accepted = reverse.WaitForConnectionAsync();
        using var pipe = new NamedPipeClientStream(".", "CatsRPCServer", PipeDirection.InOut, PipeOptions.Asynchronous);
        await pipe.ConnectAsync(10000);
        var screenApp = JsonRpc.Attach<IAppRPC>(pipe);

        var radio = app.RadioModel;
        // Tuning from 0.25 lands a quarter of the span above the scope start. For example, a start
        // of 14000000 and a span of 100000 give 14025000.
        var expected = radio.SSStartFrequencyMain + radio.SSSpanMain / 4;
        screenApp.TuneFrom(0.25);
        WaitFor(() => radio.FrequencyMain == expected);
        screenApp.SetSpan("1", 5);
        // SetSpan("1", 5) must reach the radio as SS1550000.
        WaitFor(() => app.Ask("SS15;") == "SS1550000;");

        screenApp.ConnectBack();
        await accepted.WaitAsync(TimeSpan.FromSeconds(10));
        var screen = new Screen();
        JsonRpc.Attach(reverse, screen);
        WaitFor(() => screen.Calls.Contains("Connected"));
        app.FromRadio("SS04+07.5;");
        // A level of +07.5 reaches the screen as slider 15, twice the value sent.
        WaitFor(() => screen.Calls.Contains("SetLevelSlider 0 15"));
    }

    private class Screen : IScreenRpc
    {
        public ConcurrentQueue<string> Calls { get; } = new();
        public void Connected() => Calls.Enqueue("Connected");
        public void SetSpan(char side, char tag) => Calls.Enqueue($"SetSpan {side} {tag}");
        public void SetSSMode(char side, char tag) => Calls.Enqueue($"SetSSMode {side} {tag}");
        public void SetLevelSlider(char side, int sliderLevel) => Calls.Enqueue($"SetLevelSlider {side} {sliderLevel}");
    }
}
