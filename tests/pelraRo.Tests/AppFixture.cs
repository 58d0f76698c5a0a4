using System.Diagnostics;
using System.Text;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Threading;
using AvaloniapelraRo;
using AvaloniapelraRo.Models;
using AvaloniapelraRo.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using RadioStandIn;
using Xunit;

namespace pelraRo.Tests;

public static class TestAppBuilder
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}

[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}

/// <summary>
/// pelraRo as its start script runs it, once for the whole test run: a fresh HOME, the stand-in
/// radio on a pty pair, two virtual port pty pairs, the application with its main view model loaded
/// and the power switched on. The user's configuration is pointed at the ptys, as the start script
/// does.
/// </summary>
public sealed class AppFixture : IDisposable
{
    private readonly List<Process> _socats = new();
    private readonly CancellationTokenSource _loop = new();
    private FileStream? _radioWriter;

    public AppFixture()
    {
        Home = Directory.CreateTempSubdirectory("pelraRo-home").FullName;
        Directory.CreateDirectory(Path.Combine(Home, "Documents"));
        Environment.SetEnvironmentVariable("HOME", Home);
        string catEnd, vsp1, vsp2;
        (RadioEnd, catEnd) = PtyPair();
        (vsp1, var external1) = PtyPair();
        (vsp2, var external2) = PtyPair();
        ExternalProgram1 = new PtyReader(external1);
        ExternalProgram2 = new PtyReader(external2);
        new Thread(() => Radio.Serve(RadioEnd)) { IsBackground = true }.Start();

        // The application starts on a UI thread of its own that runs the dispatcher loop, as the
        // program's Main does.
        var ready = new ManualResetEventSlim();
        new Thread(() =>
        {
            TestAppBuilder.BuildAvaloniaApp().SetupWithoutStarting();
            ready.Set();
            Dispatcher.UIThread.MainLoop(_loop.Token);
        }) { IsBackground = true }.Start();
        ready.Wait();
        Run(() =>
        {
            ShippedRadioPortName = Model.Config.RadioPort.PortName;
            Model.Config.RadioPort.PortName = catEnd;
            Model.Config.Ports[0].PortName = vsp1;
            Model.Config.Ports[0].Enabled = true;
            Model.Config.Ports.Add(new VirtualPortConfiguration(vsp2, 38400, false, "Second") { Enabled = true });
            ViewModel = App.Services!.GetRequiredService<MainWindowViewModel>();
        });
        Thread.Sleep(1000); // the main window loads
        Run(() =>
        {
            ViewModel.LoadedHandler();
            ViewModel.PowerState = true;
            ViewModel.TogglePowerButton();
        });
        Assert.True(Model.AllInitialValuesReceived.WaitOne(TimeSpan.FromSeconds(40)));
        Run(() => PoweredOn = (RadioModel.FrequencyMain, RadioModel.ModeMain));
    }

    public string Home { get; }
    public Radio Radio { get; } = new();

    /// <summary>The radio's end of the CAT pty pair: what is written here reaches pelraRo from the radio.</summary>
    public string RadioEnd { get; }

    /// <summary>External programs on the other ends of the two virtual ports, open for the whole run.</summary>
    public PtyReader ExternalProgram1 { get; }
    public PtyReader ExternalProgram2 { get; }

    public string ShippedRadioPortName { get; private set; } = "";
    public MainWindowViewModel ViewModel { get; private set; } = null!;
    public RadioModel RadioModel => ViewModel.RadioModel;

    /// <summary>Main frequency and mode once the initial values were read.</summary>
    public (int Frequency, char Mode) PoweredOn { get; private set; }

    public void Run(Action action) => Dispatcher.UIThread.Invoke(action);

    public T Run<T>(Func<T> func) => Dispatcher.UIThread.Invoke(func);

    /// <summary>What the stand-in radio now answers to a query.</summary>
    public string Ask(string query) => Radio.Handle(query)[0];

    /// <summary>Sends lines to pelraRo as if the radio had sent them.</summary>
    public void FromRadio(string lines)
    {
        _radioWriter ??= new FileStream(RadioEnd, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        _radioWriter.Write(Encoding.ASCII.GetBytes(lines));
    }

    public static void WaitFor(Func<bool> condition, int seconds = 15)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition() && DateTime.Now < end) Thread.Sleep(100);
        Assert.True(condition());
    }

    /// <summary>A socat pty pair, once socat has set both ends up and says it is transferring data.</summary>
    private (string, string) PtyPair()
    {
        var dir = Directory.CreateTempSubdirectory("pelraRo-pty").FullName;
        var socat = Process.Start(new ProcessStartInfo("socat",
            $"-d -d pty,raw,echo=0,link={dir}/a pty,raw,echo=0,link={dir}/b") { RedirectStandardError = true })!;
        _socats.Add(socat);
        while (socat.StandardError.ReadLine() is { } line && !line.Contains("starting data transfer loop"))
        {
        }
        return (new FileInfo($"{dir}/a").ResolveLinkTarget(true)!.FullName,
                new FileInfo($"{dir}/b").ResolveLinkTarget(true)!.FullName);
    }

    public void Dispose()
    {
        Model.Radio.ClosePorts();
        _loop.Cancel();
        _socats.ForEach(s => s.Kill());
    }
}

/// <summary>Collects what arrives on the external end of a virtual port.</summary>
public sealed class PtyReader
{
    private readonly FileStream _pty;
    private readonly StringBuilder _received = new();

    public PtyReader(string path)
    {
        _pty = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        new Thread(() =>
        {
            var buffer = new byte[256];
            int count;
            try
            {
                while ((count = _pty.Read(buffer, 0, buffer.Length)) > 0)
                    lock (_received) _received.Append(Encoding.ASCII.GetString(buffer, 0, count));
            }
            catch (Exception)
            {
                // the pty was closed
            }
        }) { IsBackground = true }.Start();
    }

    public string Received
    {
        get { lock (_received) return _received.ToString(); }
    }

    public void Write(string text) => _pty.Write(Encoding.ASCII.GetBytes(text));
}
