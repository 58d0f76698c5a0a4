using Avalonia;
using Avalonia.Media;
using AvaloniapelraRo.Models;
using Xunit;

namespace pelraRo.Tests;

[Collection("App")]
public class StartTests(AppFixture app)
{
    [Fact]
    public void FirstStartOnACleanHomeCopiesAndLoadsTheShippedConfiguration()
    {
        var folder = Path.Combine(app.Home, "Documents/IXRINOR/pelraRo");
        Assert.True(File.Exists(Path.Combine(folder, "configV2.xml")));
        Assert.True(File.Exists(Path.Combine(folder, "log4net.config")));
        Assert.True(File.Exists(Path.Combine(folder, "Theme.csv")));

        var config = Model.Config;
        Assert.Equal("/dev/ttyUSB0", app.ShippedRadioPortName);
        Assert.Equal(38400, config.RadioPort.PortSpeed);
        Assert.Equal("Logger", config.Ports[0].Description);
        Assert.Equal(100, config.ReactiveThrottle.Throttle);
        Assert.Equal("20m Digital", config.BandPlan.FindEntry(14074000));
        Assert.Equal(["/usr/bin/true"], config.Programs.Select(p => p.Path));
        Assert.False(config.PowerManagement.OffAtEnd);
        Assert.Equal("calnoTo.exe", config.ScreenExecutableConfig!.Path);
    }

    [Fact]
    public void ThemeBrushesReachTheApplicationResources()
    {
        var brush = app.Run(() => Application.Current!.Resources["MainBackground"]);
        Assert.Equal(Color.Parse("#FF1E2A38"), Assert.IsAssignableFrom<ISolidColorBrush>(brush).Color);
    }
}
