/*
 * Handles remote calls that steer the radio model: each handler logs and then sets a RadioModel
 * property or forwards to its tuning and scrolling methods. ConnectBack opens the reverse named
 * pipe to the screen server, attaches a StreamJsonRpc proxy for IScreenRpc over it, stores that
 * proxy in the shared static JsonRpc and calls Connected on the far side.
 */
using System.Diagnostics;
using System.IO.Pipes;
using AvaloniapelraRo.Utilities;
using log4net;
using StreamJsonRpc;
using _calnoTo.Utilities;

namespace AvaloniapelraRo.Models;

public class AppRPC : IAppRPC
{
    private static readonly ILog log = MyLogger.Log();

    private readonly Model _model;
    private readonly RadioModel _radioModel;
    private NamedPipeClientStream _stream;

    /// <summary>
    /// Static, so every AppRPC instance shares the one proxy; it stays null until ConnectBack has
    /// run.
    /// </summary>
    public static IScreenRpc? JsonRpc;

    public AppRPC()
    {
        Debug.Assert(App.Services != null, "Services != null");

        _model      = Model.Instance;
        _radioModel = _model.RadioModel;
    }

    public void TuneFrom(double x)
    {
        log.Info($"TuneFrom {x}");
        _radioModel.TuneFrom(x);
    }

    public void Scroll(double x)
    {
        log.Info($"Scroll {x}");
        _radioModel.Scroll(x);
    }

    /// <summary>
    /// Side "0" is the main receiver; any other side is the sub receiver, as in SetSSMode.
    /// </summary>
    public void SetSpan(string side, int span)
    {
        log.Info($"SetSpan {side} {span}");
        // The span argument is an index into Model._span, not a span value; an index outside that
        // collection throws.
        if (side == "0")
            _radioModel.SSSpanMain = Model._span[span];
        else
            _radioModel.SSSpanSub = Model._span[span];
    }

    public void SetSSMode(int side, char tag)
    {
        log.Info($"SetSSMode {side} {tag}");
        switch (side)
        {
            case 0:
                _radioModel.SSModeMain = tag;
                break;
            default:
                _radioModel.SSModeSub = tag;
                break;
        }
    }

    public void ConnectBack()
    {
        MyLogger.Log().Info("pelraRo connecting to screen server...");

        _stream =
            new NamedPipeClientStream(".", "CatsRPCServerReverse", PipeDirection.InOut, PipeOptions.Asynchronous);
        // Connect without a timeout blocks the calling thread until a local server pipe of that
        // name is available.
        _stream.Connect();


        JsonRpc = StreamJsonRpc.JsonRpc.Attach<IScreenRpc>(_stream);

        JsonRpc.Connected();

        MyLogger.Log().Info("pelraRo connected to screen server.");
    }

    public void SetLevel(double level)
    {
        // The cast truncates toward zero, so 7.9 becomes 7; only the main receiver's level is set.
        _radioModel.SSLevelMain = (int) level;
    }
}
