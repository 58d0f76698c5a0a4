/*
 * A serial port that also carries the configured SDR application name, fixed at construction.
 */
using System.IO.Ports;

namespace AvaloniapelraRo.Models;

public class SDRSerialPort : SerialPort
{
    public SDRSerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, string app) :
        base(portName, baudRate, parity, dataBits, stopBits)
    {
        App = app;
    }

    public string App { get; private set; }
}
