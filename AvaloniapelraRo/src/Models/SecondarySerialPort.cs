/*
 * Represents one virtual port that an external program talks to, holding what CatPort needs per
 * port: a buffer for partial incoming commands, the queue its writer thread drains, whether it
 * takes auto information, and a pattern for a reply it is waiting on.
 */
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace AvaloniapelraRo.Models;

class SecondarySerialPort(
    string portName,
    int baudRate,
    Parity parity,
    int dataBits,
    StopBits stopBits,
    bool aiRequired,
    CatPort primaryPort,
    string description)
    : SerialPort(portName, baudRate, parity, dataBits, stopBits)
{
    internal readonly string PortDescription = description;
    public readonly CatPort PrimaryPort = primaryPort;

    internal readonly StringBuilder ReceivedBuffer = new StringBuilder();

    public ConcurrentQueue<string> SendQueue { get; set; } = new ConcurrentQueue<string>();

    public AutoResetEvent SendQueueEvent { get; } = new AutoResetEvent(false);

    public bool AIRequired
    {
        get;
        set;
    } = aiRequired;

    public Regex? AwaitingResponse
    {
        get;
        set;
    }

    /// <summary>
    /// Setting the event after enqueuing wakes the port's writer thread, which then drains
    /// everything queued.
    /// </summary>
    public void Enqueue(string s)
    {
        SendQueue.Enqueue(s);
        SendQueueEvent.Set();
    }
}
