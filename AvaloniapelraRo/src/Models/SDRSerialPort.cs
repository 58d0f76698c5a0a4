using System.IO.Ports;

namespace AvaloniapelraRo.Models;

/// <summary>
/// Serial port for the SDR display, tagged with the application name from configuration.
/// </summary>
public class SDRSerialPort : SerialPort
{
    public SDRSerialPort(string pconfPortName, int pconfPortSpeed, Parity none, int i, StopBits one, string app) :
        base(pconfPortName, pconfPortSpeed, none, i, one)
    {
        App = app;
    }

    public string App { get; private set; }
}
