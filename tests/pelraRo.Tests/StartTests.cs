/*
 * Integration checks against the shared App fixture. First start on an empty home copies the
 * shipped configuration files and loads them. Settings are written back with invariant number
 * formats while a German culture is current. Theme colours end up in the application resources.
 */
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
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
        // The copies land under Documents/IXRINOR/pelraRo inside the fixture's home folder.
        var folder = Path.Combine(app.Home, "Documents/IXRINOR/pelraRo");
        Assert.True(File.Exists(Path.Combine(folder, "configV2.xml")));
        Assert.True(File.Exists(Path.Combine(folder, "log4net.config")));
        Assert.True(File.Exists(Path.Combine(folder, "Theme.csv")));

        var config = Model.Config;
        // The radio port name is checked through the fixture's ShippedRadioPortName, not through
        // config.RadioPort.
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
    public void SettingsAreReadInAnyCultureAndWrittenBackAsLoaded()
    {
        // Under de-DE, 0.25 would format as 0,25, so reading back 0.25 and 3 shows that ToXml
        // writes numbers in an invariant format.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        var config = Model.Config;
        config.TemperatureDisplay = new TemperatureDisplayConfiguration(
            XElement.Parse("<TemperatureDisplay enable=\"true\"><ratio>0.25</ratio></TemperatureDisplay>"));
        config.Tuning.SpinThreshold = 3;

        var saved = config.ToXml();
        Assert.Equal("0.25", saved.XPathSelectElement("//TemperatureDisplay/ratio")!.Value);
        Assert.Equal("3", saved.XPathSelectElement("//Tuning/SpinThreshold")!.Value);
        // Settings left untouched here, such as DXCluster, ReactiveThrottle and
        // ScreenExecutablePath, must come back as they were loaded.
        Assert.Equal("false", saved.XPathSelectElement("//DXCluster")!.Attribute("enable")!.Value);
        Assert.Equal("100", saved.XPathSelectElement("//ReactiveThrottle")!.Value);
        Assert.Equal("calnoTo.exe", saved.XPathSelectElement("//ScreenExecutablePath")!.Attribute("path")!.Value);
    }

    [Fact]
    public void ThemeBrushesReachTheApplicationResources()
    {
        // The lookup goes through app.Run, and the resource must be a solid colour brush of
        // exactly #FF1E2A38.
        var brush = app.Run(() => Application.Current!.Resources["MainBackground"]);
        Assert.Equal(Color.Parse("#FF1E2A38"), Assert.IsAssignableFrom<ISolidColorBrush>(brush).Color);
    }
}
