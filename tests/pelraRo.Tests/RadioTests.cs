/*
 * Tests that drive the shared running app through the test radio. Each test either changes the
 * model and uses Ask to check the answer the radio now holds, or sends lines as the radio and
 * checks the model. Expected values follow the radio's answer table; for example, FA014074000
 * gives main frequency 14074000 and MD02 gives main mode '2'. All tests share one app and one
 * radio, so whatever state one test leaves behind is where the next one starts.
 */
using AvaloniapelraRo.Models;
using Xunit;
using static pelraRo.Tests.AppFixture;

namespace pelraRo.Tests;

[Collection("App")]
public class RadioTests(AppFixture app)
{
    [Fact]
    public void PowerOnFillsTheModelFromTheRadio()
    {
        Assert.Equal((14074000, '2'), app.PoweredOn);
        var radio = app.RadioModel;
        Assert.True(radio.IsPoweredOn);
        Assert.Equal('1', radio.ModeSub);
        Assert.Equal(128, radio.AFGainMain);
        Assert.Equal(255, radio.RFGainSub);
        Assert.Equal('3', radio.AGCMain);
        Assert.Equal(100, radio.MaxPower);
        Assert.Equal(0, radio.Ant3Function);
        // Meter readings arrive about once a second and only while AI is on, so they are waited
        // for rather than asserted.
        WaitFor(() => radio.SMeterMain > 0);
        WaitFor(() => radio.Temperature == 34);
    }

    [Fact]
    public void ChangingAControlSendsItsCommandThroughThePipeline()
    {
        app.RadioModel.MicGain = 77;
        // Ask queries the radio directly, so it shows what the app sent. MicGain 77 goes out as
        // the three digits of MG077, while KeyerPitch 45 goes out as the two digits of KP45.
        WaitFor(() => app.Ask("MG;") == "MG077;");
        app.RadioModel.KeyerPitch = 45;
        WaitFor(() => app.Ask("KP;") == "KP45;");
    }

    [Fact]
    public void TheExternalTuneButtonKeysAndUnkeysTheTransmitter()
    {
        // The handlers run on the UI thread. Their event arguments are never read, so null is
        // passed.
        app.Run(() => app.ViewModel.TuneButtonDown(this, null!));
        WaitFor(() => app.Ask("TX;") == "TX1;");
        app.Run(() => app.ViewModel.TuneButtonUp(this, null!));
        WaitFor(() => app.Ask("TX;") == "TX0;");
    }

    [Fact]
    public void PowerOffThenOnReadsAndDrivesTheRadioAgain()
    {
        app.Run(() =>
        {
            app.ViewModel.PowerState = false;
            app.ViewModel.TogglePowerButton();
        });
        // The radio, now off and with its ports closed, is set from its own front panel.
        foreach (var command in new[] { "PS0;", "AI0;", "VD07;" }) app.Radio.Handle(command);
        app.Run(() =>
        {
            app.ViewModel.PowerState = true;
            app.ViewModel.TogglePowerButton();
        });
        // Power-on must switch the radio and its auto-information back on.
        WaitFor(() => app.Ask("PS;") == "PS1;" && app.Ask("AI;") == "AI1;");
        // VD is read last but one, so the reads of KP are done when the control changes it.
        WaitFor(() => app.RadioModel.VoxDelay == 7);
        app.RadioModel.KeyerPitch = 30;
        WaitFor(() => app.Ask("KP;") == "KP30;");
    }

    [Fact]
    public void AnAutoInformationLineUpdatesTheModel()
    {
        app.FromRadio("FB007123000;VS1;");
        // The FB line sets the sub frequency and the VS1 line sets the VFO selection; both arrive
        // in one write.
        WaitFor(() => app.RadioModel.FrequencySub == 7123000 && app.RadioModel.VFOSelected == 1);
        // The Ask shows that the app also wrote VS1 to the radio.
        WaitFor(() => app.Ask("VS;") == "VS1;");
    }

    [Fact]
    public void ScopeLevelAndSpanFromTheRadioGoBackUnchanged()
    {
        app.FromRadio("SS04-03.5;SS0540000;");
        // Level -03.5 is held as -7 and span digit 4 as 20000. The Ask then checks that both go
        // back to the radio in the radio's own form.
        WaitFor(() => app.RadioModel.SSLevelMain == -7 && app.RadioModel.SSSpanMain == 20000);
        WaitFor(() => app.Ask("SS04;") == "SS04-03.5;" && app.Ask("SS05;") == "SS0540000;");
    }

    [Fact]
    public void AutoInformationIsTurnedOnAgainWhenMeterReadingsStop()
    {
        // The check period is shortened so the timer fires within the wait, and the finally block
        // restores 50000 for the rest of the run.
        Model.CheckAutoInformationTimer.Interval = 2000;
        try
        {
            // The radio stops sending auto-information, and with it the meter readings.
            app.Radio.Handle("AI0;");
            // The app notices the missing meter readings and sends AI1 again.
            WaitFor(() => app.Ask("AI;") == "AI1;");
        }
        finally
        {
            Model.CheckAutoInformationTimer.Interval = 50000;
        }
    }

    [Fact]
    public void SelectBandKeepsABandStack()
    {
        var model = Model.Instance;
        // Selecting a band keeps a band stack. Band 05 at first gives 14175000. Leaving it keeps
        // the last tuned frequency, so coming back from 03 restores 14100000. The unknown selector
        // 99 changes nothing.
        model.SelectBand(Side.Main, "05");
        Assert.Equal(14175000, app.RadioModel.FrequencyMain);
        app.RadioModel.FrequencyMain = 14100000;
        model.SelectBand(Side.Main, "03");
        Assert.Equal(7100000, app.RadioModel.FrequencyMain);
        model.SelectBand(Side.Main, "05");
        Assert.Equal(14100000, app.RadioModel.FrequencyMain);
        model.SelectBand(Side.Main, "99");
        Assert.Equal(14100000, app.RadioModel.FrequencyMain);
        // SelectBand sets the model at once, while the radio follows later, hence the wait.
        WaitFor(() => app.Ask("FA;") == "FA014100000;");
    }

    [Fact]
    public void MenuMessagesSetAntenna3FunctionAndApfWidth()
    {
        // A new RadioConfiguration over Model.Instance writes into the shared RadioModel. The
        // digit after each eight-character key is the value: EX030103 with 2 gives Ant3Function 2,
        // and EX030201 with 2 gives APFWidth 2.
        var config = new RadioConfiguration(Model.Instance);
        config.ProcessEXMessage("EX0301032;");
        config.ProcessEXMessage("EX0302012;");
        Assert.Equal(2, app.RadioModel.Ant3Function);
        Assert.Equal(2, app.RadioModel.APFWidth);
        // The Ask shows that the antenna 3 setting was also written to the radio.
        WaitFor(() => app.Ask("EX030103;") == "EX0301032;");
    }
}
