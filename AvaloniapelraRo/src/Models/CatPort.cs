/*
 * Bridges the radio's CAT serial port with virtual serial ports used by external programs and with
 * an optional SDR port. Commands from SendCommand go into _sendQueue, which a published Rx stream
 * drains one at a time into ProcessSend; there they are written to the radio and spaced by their
 * transmission time. Bytes from the radio are split on ';' in ProcessReceivedData and go either to
 * the model's response queue or into _inputQueue, which feeds InputStream. Commands from a virtual
 * port are answered locally or forwarded to the radio with a pattern for the expected reply, and
 * ForwardToSecondaryPorts queues radio messages for each port's writer thread. OpenPortsAsync must
 * run before traffic flows; ClosePorts stops it, and OpenPortsAsync may run again afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using AvaloniapelraRo.Utilities;
using AvaloniapelraRo.ViewModels;
using log4net;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using Microsoft.Extensions.DependencyInjection;

namespace AvaloniapelraRo.Models;

public class CatPort
{
    /// <summary>
    /// Virtual ports built from enabled configuration entries in OpenPortsAsync; ClosePorts closes
    /// and clears them.
    /// </summary>
    private readonly List<SecondarySerialPort>         _ports               = new();
    /// <summary>
    /// Holds the radio's characters across DataReceived events until a ';' ends a message, so a
    /// message split over two reads is joined.
    /// </summary>
    private readonly StringBuilder                     _receivedBuffer      = new StringBuilder();
    /// <summary>
    /// One writer thread per virtual port, started in OpenPortsAsync and interrupted in ClosePorts.
    /// </summary>
    private readonly List<Thread>                      _threads             = new List<Thread>();
    /// <summary>
    /// ProcessSend enqueues every command it has handed to the radio port and then sets
    /// SentQueueEvent.
    /// </summary>
    public readonly  ConcurrentQueue<string>           SentQueue            = new ConcurrentQueue<string>();
    /// <summary>
    /// Cancelling this ends CleanIgnoreQueueAsync's wait; a cancelled source cannot be reset, so
    /// OpenPortsAsync swaps in a new one.
    /// </summary>
    private          CancellationTokenSource           _cleanIgnoreQueueCancellationTokenSource = new ();
    
    /// <summary>
    /// Complete radio messages received while not running synchronously; its consuming enumeration
    /// feeds InputStream.
    /// </summary>
    private          BlockingCollection<string>        _inputQueue          = new BlockingCollection<string>();
    /// <summary>
    /// SendCommand adds here, and a single consuming enumeration drains it, so commands reach
    /// ProcessSend in order and one at a time.
    /// </summary>
    private          BlockingCollection<SendQueueEntry> _sendQueue          = new BlockingCollection<SendQueueEntry>();

    public bool
        SendCmd = true; // This is a temporary hack just to disable sending AI2; for SDR when AI1; received and AI2; AF;

    /// <summary>
    /// Milliseconds that one character takes on the radio port at 10 bits per character, set at the
    /// end of OpenPortsAsync. At 38400 baud, 38400 / 10 gives 3840 in integer division, and 1000.0
    /// / 3840 is about 0.26 ms. It is 0 until then, which leaves only the fixed gaps in
    /// ProcessSend.
    /// </summary>
    private static          double  _timeToSendChar;
    private readonly        IObservable<string>           _inputObservable;
    private readonly        IObservable<SendQueueEntry> _sendObservable;
    /// <summary>
    /// Null before OpenPortsAsync and after ClosePorts; the null-conditional calls in ProcessSend
    /// then skip the write, but the command is still queued and the sleep still happens.
    /// </summary>
    private          SerialPort?    _serialPort;
    /// <summary>
    /// Joins ProcessSend to OutputStream; it is disposed in ClosePorts and created again when
    /// OpenPortsAsync reopens the ports.
    /// </summary>
    private          IDisposable _outputSubscription;
    private readonly         IDisposable          _inputSubscription;

    /// <summary>
    /// Holds commands sent with IgnoreResponse false, each stamped with its send time. Every access
    /// in this class holds a lock on the collection, and CleanIgnoreQueueAsync drops entries older
    /// than three seconds.
    /// </summary>
    public SynchronizedCollection<IgnoreQueueEntry> IgnoreQueue
    {
        get;
    } = new SynchronizedCollection<IgnoreQueueEntry>();

    public AutoResetEvent InputQueueEvent
    {
        get;
    } = new AutoResetEvent(false);

    public Semaphore InputQueueSemaphore
    {
        // Starts at 0 with a maximum count of 1000; a Release that would go past 1000 throws
        // SemaphoreFullException.
        get;
    } = new Semaphore(0, 1000);

    public AutoResetEvent ReceivedQueueEvent
    {
        get;
    } = new AutoResetEvent(false);

    public AutoResetEvent SentQueueEvent
    {
        get;
    } = new AutoResetEvent(false);

    public CatPort()
    {
        // Lets create our Rx 
        _inputObservable = _inputQueue.GetConsumingEnumerable().ToObservable(TaskPoolScheduler.Default);
        // Publish with an immediate Connect starts a task-pool thread that blocks on _inputQueue
        // and pushes each message to whoever is subscribed at that moment; a message that arrives
        // with no subscriber is lost.
        InputStream = _inputObservable.Publish();
        _inputSubscription = InputStream.Connect();

        _sendObservable = _sendQueue.GetConsumingEnumerable().ToObservable(TaskPoolScheduler.Default);
        // The send stream is made hot the same way, so entries taken from _sendQueue while no
        // subscriber is attached, as between ClosePorts and a reopen, are dropped instead of
        // written.
        OutputStream = _sendObservable.Publish();
        OutputStream.Connect();
        _outputSubscription = OutputStream.Subscribe( ProcessSend);
        StartCleaning();
    }

    /// <summary>
    /// Runs the cleaning loop without awaiting it; the continuation only logs a fault, because
    /// cancellation is caught inside the loop and ends it normally.
    /// </summary>
    private void StartCleaning()
    {
        CleanIgnoreQueueAsync().ContinueWith(task => 
        {
            if (task.Exception != null)
            {
                MyLogger.Log().Error("Error occurred in CleanIgnoreQueueAsync", task.Exception);
            }
        });
    }

    public IConnectableObservable<string> InputStream
    {
        get;
    }
    public IConnectableObservable<SendQueueEntry> OutputStream
    {
        get;
    }

    /// <summary>
    /// Set only when the SDR port is enabled in configuration and opens; otherwise it is null.
    /// </summary>
    public SDRSerialPort? Rsp1APort
    {
        get;
        set;
    }

    private void ProcessSend(SendQueueEntry sendQueueEntry)
    {
        MyLogger.Log().Debug("Processing Send " + sendQueueEntry.Command);
        if (sendQueueEntry.Command != null)
        {
                // A command without a trailing ';' is logged and not written, but its Delay still
                // applies below.
                if (sendQueueEntry.Command.EndsWith(';'))
                {
                    _serialPort?.DiscardOutBuffer();
                    MyLogger.Log().Debug("Sending command string " + sendQueueEntry.Command);
                    _serialPort?.Write(sendQueueEntry.Command);
                    MyLogger.Log().Debug("Sent command string " + sendQueueEntry.Command);
                    SentQueue.Enqueue(sendQueueEntry.Command);

                    // Only an explicit false adds an entry; null and true skip it. SendCommand
                    // passes its processResult here, so SendCommand(x) adds an entry and
                    // SendCommand(x, true) does not.
                    if (sendQueueEntry.IgnoreResponse != null && sendQueueEntry.IgnoreResponse == false)
                    {
                        try
                        {
                            lock (IgnoreQueue)
                            {
                                IgnoreQueue.Add(new IgnoreQueueEntry(sendQueueEntry.Command));
                            }
                        }
                        finally
                        {
                        }
                    }

                    SentQueueEvent.Set();
                    // The next command discards the output buffer, so each gap covers the time the
                    // port takes to send this one.
                    var timeToSend = (int) Math.Ceiling(_timeToSendChar * sendQueueEntry.Command.Length);
                    // At 38400 baud, "FA00014074000;" has 14 characters: 14 × 0.2604 ≈ 3.65, which
                    // rounds up to 4, plus 5 gives a 9 ms pause; "IF;" gives 1 + 2 = 3 ms.
                    if (sendQueueEntry.Command.StartsWith("FA") || sendQueueEntry.Command.StartsWith("FB"))
                    {
                        // FA/FB frequency commands get a 5 ms gap on top.
                        Thread.Sleep(5 + timeToSend);
                    }
                    else Thread.Sleep(2 + timeToSend);
                }
                else
                {
                    MyLogger.Log().Error("Command format error on command " + sendQueueEntry.Command + ".");
                }
        }

        // The per-entry Delay comes after the transmission gap and applies even to a null or
        // malformed command.
        if (sendQueueEntry.Delay > 0)
            Thread.Sleep(sendQueueEntry.Delay);

        MyLogger.Log().Debug("Send processed " + sendQueueEntry.Command);
    }

    private async Task CleanIgnoreQueueAsync()
    {
        // Runs until the model reports closing or StopCleaning cancels the delay, whichever comes
        // first.
        while (!Model.IsClosing)
        {
            try
            {
                // Clean out the ignore queue every 5sec
                lock (IgnoreQueue)
                {
                    // Ticks are 100 ns units, so 30,000,000 ticks is three seconds; entries
                    // stamped earlier than that are removed.
                    var query = from ige in IgnoreQueue
                        where ige.Ticks < (DateTime.Now.Ticks - 30000000)
                        select ige;

                    // The matches are copied to a list first, so the removals do not change the
                    // collection while the query is still enumerating it.
                    var ignoreQueueEntries = query.ToList();

                    foreach (var entry in ignoreQueueEntries)
                    {
                        IgnoreQueue.Remove(entry);
                    }
                }

                // Cancellation throws TaskCanceledException out of the delay, which ends the loop
                // at once instead of after up to five seconds.
                await Task.Delay(5000, _cleanIgnoreQueueCancellationTokenSource.Token);
            }   
            catch (TaskCanceledException)
            {
                break;
            }
        }
    }

    internal void ClosePorts()
    {
        MyLogger.Log().Debug("Closing ports");
        // AI0; is queued before the send subscription is disposed below, so it can still reach
        // ProcessSend; processResult true keeps it out of IgnoreQueue.
        SendCommand("AI0;", true);
        Thread.Sleep(50); // Allow time for the RX threads to terminate cleanly
        StopCleaning();
        _outputSubscription.Dispose();
        // The input connection stays: one made again would compete for _inputQueue's lines with
        // the loop of the disposed one, which still waits there and drops the line it takes.
        if (_serialPort != null)
        {
            // The handler is removed before the port is closed, and the pause below gives any
            // callback already in progress time to finish.
            _serialPort.DataReceived -= ProcessReceivedData;
            Thread.Sleep(100);
            _serialPort.Close();
            _serialPort.Dispose();
            _serialPort = null;
        }

        foreach (Thread thread in _threads)
        {
            // A writer thread blocked in SendQueueEvent.WaitOne gets ThreadInterruptedException,
            // which ProcessSecondaryPortTraffic catches, and the thread ends.
            thread.Interrupt();
        }

        foreach (SecondarySerialPort port in _ports)
        {
            port.Close();
            port.Dispose();
        }

        _ports.Clear();
        Rsp1APort?.Close();
        MyLogger.Log().Debug("Ports closed");
    }

    private void FinishShutdown(Task<ButtonResult> obj)
    {
        Console.WriteLine("Hello");
    }

    /// <summary>
    /// Open the emulation ports
    /// </summary>
    public async Task OpenPortsAsync()
    {
        // After ClosePorts (power off) the send subscription and the cleaning are joined again.
        if (_cleanIgnoreQueueCancellationTokenSource.IsCancellationRequested)
        {
            // A cancelled token would end the new cleaning loop's first delay at once, so a fresh
            // source is made before StartCleaning.
            _cleanIgnoreQueueCancellationTokenSource = new CancellationTokenSource();
            _outputSubscription = OutputStream.Subscribe(ProcessSend);
            StartCleaning();
        }

        Debug.Assert(Model.Config != null, "Model.Config != null");
        // The radio port is required: without it the method shows a dialog and returns before any
        // virtual or SDR port is opened.
        RadioPortConfiguration? rp = Model.Config.RadioPort;
        if (rp != null)
        {
            try
            {
                _serialPort = new SerialPort(rp.PortName, rp.PortSpeed, Parity.None, 8, StopBits.One)
                {
                    Handshake         = Handshake.None,
                    RtsEnable         = true,
                    DtrEnable         = true,
                    ReadBufferSize    = 32000,
                    ReadTimeout       = 2, //Primary port doesnot need long ReadTimeouts because there is no AI1; on this port.
                    WriteTimeout      = 1,
                };
                // Both buffers are emptied before the handler is attached, so bytes left over from
                // before the open are not parsed as messages.
                _serialPort.Open();
                _serialPort.DiscardOutBuffer();
                _serialPort.DiscardInBuffer();
                _serialPort.DataReceived += ProcessReceivedData;
            }
            catch (Exception e)
            {
                Debug.Assert(App.Services != null, "App.Services != null");
                var vm = App.Services.GetRequiredService<MainWindowViewModel>();
                var box = MessageBoxManager
                          .GetMessageBoxStandard("Error",
                                                 $"Unable to open radio CAT port " + rp?.PortName +
                                                 " because it is not defined. Please review the configuration file and correct!",
                                                 ButtonEnum.Ok);
                ButtonResult result = await box.ShowAsync();
                MyLogger.Log().Error($"Unable to open radio CAT port {rp?.PortName} because {e.Message}.");
                MyLogger.Log().Info("Exiting.");
                log4net.LogManager.Flush(2000);
                log4net.LogManager.Shutdown();
                // If the radio port fails to open, the process ends with exit code 0 after the
                // user dismisses the box and logging is flushed.
                Environment.Exit(0);
            }
        }
        else
        {
            Debug.Assert(App.Services != null, "App.Services != null");
            var vm = App.Services.GetRequiredService<MainWindowViewModel>();
            // Awaited, not waited on: this runs on the UI thread, which shows the dialog.
            bool result = await vm.ShowCustomDialog("Unable to open radio CAT port " + rp?.PortName +
                                              " because it is not defined. Please review the configuration file and correct."
                                             );
            MyLogger.Log().Error("open radio CAT port {rp.PortName} because it is undefined.");
            log4net.LogManager.Shutdown();
            return;
        }

        foreach (VirtualPortConfiguration p in Model.Config.Ports)
        {
            // A disabled entry gets no port object and no writer thread.
            if (p.Enabled)
            {
                SecondarySerialPort secport = new SecondarySerialPort(p.PortName, p.PortSpeed, Parity.None, 8,
                                                                      StopBits.One,
                                                                      false, this, p.Description)
                {
                    Handshake = Handshake.None,
                    RtsEnable = false,
                    DtrEnable = false,
                    ReadBufferSize = 32000,
                    ReadTimeout = -1,
                    WriteTimeout = 10
                };
                secport.DataReceived += ProcessSecondaryReceivedData;
                _ports.Add(secport);
                // The constructor's aiRequired argument is false; the configured value set here is
                // what ForwardToSecondaryPorts and the writer thread read.
                secport.AIRequired = p.AutoInformationRequired;
            }
        }

        foreach (SecondarySerialPort p in _ports)
        {
            try
            {
                p.Open();
            }
            catch (Exception e)
            {
                Debug.Assert(App.Services != null, "App.Services != null");
                var vm = App.Services.GetRequiredService<MainWindowViewModel>();
                // The dialog is not awaited, so the remaining ports still open. A port that failed
                // still gets a writer thread, whose loop exits at once because IsOpen is false.
                var _  = vm.ShowCustomDialog("Unable to open virtual port " + p.PortName + " because " + e.Message +
                                             ". Please review the configuration file and correct. Continuing without that port, so the external application will be disabled.");
                MyLogger.Log().Error($"Unable to open virtual port {p.PortName} because {e.Message}.");
            }

            var t1 = new Thread(ProcessSecondaryPortTraffic);
            _threads.Add(t1);
            t1.Start(p);
        }

        SdrPortConfiguration? pconf = Model.Config.SdrPort;
        if (pconf != null && pconf.Enabled)
        {
            try
            {
                Rsp1APort = new SDRSerialPort(pconf.PortName, pconf.PortSpeed, Parity.None, 8, StopBits.One,
                                              pconf.App)
                {
                    Handshake = Handshake.None,
                    RtsEnable = true,
                    ReadTimeout = -1
                };
                Rsp1APort.Open();
            }
            catch (Exception e)
            {
                Debug.Assert(App.Services != null, "App.Services != null");
                var vm = App.Services.GetRequiredService<MainWindowViewModel>();
                var _ = vm.ShowCustomDialog("Unable to open SDR interface port " + pconf.PortName + " because " +
                                            e.Message +
                                            ". Please review the configuration file and correct. Continuing without that port, so the external SDR will be disabled.");
                MyLogger.Log().Error($"Unable to open SDR interface port {pconf.PortName} because {e.Message}.");
                // A failed SDR open leaves Rsp1APort null, just as a disabled one does, and the
                // radio and virtual ports stay in use.
                Rsp1APort = null;
            }
        }
        else
        {
            Rsp1APort = null;
        }

        // Calculate send delay time
        _timeToSendChar = 1000.0 / (_serialPort.BaudRate / 10);
    }

    public void ForwardToSecondaryPorts(string command)
    {
        // && binds tighter than ||, so a port qualifies when it is open with auto information on,
        // or when its AwaitingResponse matches the command, whether it is open or not.
        foreach (SecondarySerialPort secondaryPort in _ports.Where(secondaryPort =>
                                                                  (secondaryPort != null && secondaryPort.IsOpen &&
                                                                   secondaryPort.AIRequired) ||
                                                                  secondaryPort.AwaitingResponse != null &&
                                                                  secondaryPort.AwaitingResponse.IsMatch(command)))
        {
            // Enqueue only queues and signals; the port's writer thread checks the same conditions
            // again before writing.
            secondaryPort.Enqueue(command);
        }
    }

    /// <summary>
    ///  This is the data received event from the Primary port, the real transceiver
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"> </param>
    private void ProcessReceivedData(object sender, SerialDataReceivedEventArgs e)
    {
        // Data that arrives before the service container exists is left unread.
        if (App.Services != null)
        {
            Model model = Model.Instance;
            // While the model is closing, nothing is read and the bytes stay in the port's buffer.
            if (!Model.IsClosing)
                while (_serialPort != null && _serialPort.IsOpen && _serialPort.BytesToRead > 0)
                {
                    // The warning threshold sits below the 32000-byte ReadBufferSize set in
                    // OpenPortsAsync.
                    if (_serialPort.BytesToRead > 25000)
                    {
                        MyLogger.Log().Warn($"CAT Port input buffer filling up {_serialPort.BytesToRead}");
                    }

                    string? s;
                    try
                    {
                        s = _serialPort.ReadExisting();
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                    // For a read of "FA00014074000;IF", the first message is handed on and "IF"
                    // stays in _receivedBuffer until the next event completes it.
                    foreach (char ch in s)
                    {
                        _receivedBuffer.Append(ch);
                        if (ch != ';') continue;
                        var p = _receivedBuffer.ToString();
                        _receivedBuffer.Clear();
                        // In synchronous mode each message goes to the model's ResponseQueue with
                        // one ResponseSemaphore release per message, which keeps the count equal
                        // to the items queued.
                        if (Model.RunningSynchronously.Value == true)
                        {
                            if (model != null)
                                if (!p.StartsWith("RM"))
                                {
                                    // Ignore the RM command (received but ignored as yet)
                                    model.ResponseQueue.Enqueue(p);
                                    model.ResponseSemaphore.Release();
                                }
                        }
                        else
                        {
                            // Otherwise the message reaches InputStream subscribers through
                            // _inputQueue on a task-pool thread.
                            _inputQueue.Add(p);

                        }
                    }
                }
        }
    }

    /// <summary>
    /// Process traffic to the secondary ports
    /// </summary>
    /// <param name="obj"></param>
    public static void ProcessSecondaryPortTraffic(object obj) {
        // Thread entry for one virtual port; it ends when the model closes, when the port is
        // closed, or when the thread is interrupted.
        if (obj is SecondarySerialPort sp)
        {
            try
            {
                while (!Model.IsClosing && sp.IsOpen)
                {
                    sp.SendQueueEvent.WaitOne();
                    // One signal of the AutoResetEvent can stand for several Enqueue calls, so the
                    // inner loop drains the whole queue on each wake-up.
                    while (!sp.SendQueue.IsEmpty)
                    {
                        var dequeueResult = sp.SendQueue.TryDequeue(out string? command);
                        if (dequeueResult == false)
                        {
                            // Something else dequeued it first
                            // don't do anything
                            continue;
                        }
                        // Only the output is discarded: the input holds the external program's
                        // commands, which the DataReceived path has not read yet.
                        sp.DiscardOutBuffer();
                        // A command is written only if it fits in the remaining write buffer and
                        // the port takes auto information or is waiting for this reply; otherwise
                        // it is dropped.
                        if (command != null &&
                            sp.BytesToWrite + command.Length < sp.WriteBufferSize
                            && (sp.AIRequired ||
                                (sp.AwaitingResponse != null && sp.AwaitingResponse.IsMatch(command)))
                        )
                        {
                            try
                            {
                                sp.Write(command);
                                // Any write clears the pending pattern, so that pattern routes at
                                // most one reply to this port.
                                sp.AwaitingResponse = null;
                                // The 10 ms pause spaces consecutive writes; a TimeoutException
                                // from the 10 ms WriteTimeout drops only that command.
                                Thread.Sleep(10);
                            }
                            catch (TimeoutException e)
                            {
                            }
                        }
                    }

                    Thread.Yield();

                }
            }
            catch (ThreadInterruptedException e)
            {
                // Ignore this its OK
            }
            catch (InvalidOperationException e)
            {
                // port is closed, ignore this
            }
        }
    }

    /// <summary>
    /// Process data from an client using the VSP, so EG N1MM will send commands to us on here
    /// and we will respond.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ProcessSecondaryReceivedData(object? sender, SerialDataReceivedEventArgs e)
    {
        // Reads the port one character at a time into its own ReceivedBuffer and acts on each
        // complete command ending in ';'.
        if (sender != null)
        {
            var sp = (SecondarySerialPort) sender;
            if (!Model.IsClosing)
                while (sp.IsOpen && sp.BytesToRead > 0)
                {
                    try
                    {

                        var ch = (char) sp.ReadChar();
                        {
                            sp.ReceivedBuffer.Append(ch);
                            if (ch != ';')
                            {
                                continue;
                            }

                            var p = sp.ReceivedBuffer.ToString();

                            if (p.StartsWith("AI"))
                            {
                                // Do not forward command, perform here
                                // Three possible ai commands received from external app
                                // AI; start auto info, which is a front end facing thing to acknowledge the
                                // AI command and respond the same to the external app.
                                //
                                // The logic of this is that we're always sending auto info specific
                                // commands on the primary port. When someone tells us they can accept that,
                                // we do it.
                                //
                                // Most operations through the LPV are de-facto auto info, but its usually not
                                // specifically signalled with an AI command, unless its really VSP type traffic,
                                // like from N1MM
                                sp.ReceivedBuffer.Clear();

                                // "AI;" reports the port's current setting, while "AI0;" and
                                // "AI1;" change it and echo it back. Any other AI form, such as
                                // "AI2;", is cleared with no reply.
                                switch (p)
                                {
                                    case "AI;":
                                        if (!sp.AIRequired)
                                        {
                                            sp.Write("AI0;");
                                        }
                                        else sp.Write("AI1;");

                                        break;
                                    case "AI0;":
                                        sp.AIRequired = false;
                                        sp.Write("AI0;");
                                        break;
                                    case "AI1;":
                                        sp.AIRequired = true;
                                        sp.Write("AI1;");
                                        break;
                                }
                            }
                            else // Forward any other command to radio transceiver
                            {
                                sp.ReceivedBuffer.Clear();

                                // Commands that ExternalApplicationProcessor implements are
                                // answered by it and are not sent to the radio.
                                if (ExternalApplicationProcessor.IsCommandImplemented(p))
                                {
                                    
                                    // Make up the response directly
                                    
                                    string s = ExternalApplicationProcessor.Process(p);
                                    sp.Write(s);
                                }
                                else
                                {
                                    // We should expect a response, if we don't
                                    // there will be a Ignore!!" error in the forward mechanism

                                    MyLogger.Log()
                                            .Debug(
                                                 $"Received command {p} from external application {sp.PortDescription} ");

                                    sp.ReceivedBuffer.Clear();
                                    // The pattern for the expected reply lets
                                    // ForwardToSecondaryPorts and the writer thread route the
                                    // radio's answer back to this port even with auto information
                                    // off. When no pattern is made, or it does not compile, the
                                    // previous AwaitingResponse stays.
                                    var regexPattern = CatCommand.GenRegexp(p);
                                    if (regexPattern != null)
                                    {
                                        try
                                        {
                                            var regex = new Regex(regexPattern);
                                            sp.AwaitingResponse = regex;
                                        }
                                        catch (Exception ea)
                                        {
                                            // ignored
                                        }
                                    }

                                    // processResult true keeps the forwarded command out of
                                    // IgnoreQueue.
                                    sp.PrimaryPort.SendCommand(p, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and the loop goes on with the next byte.
                        MyLogger.Log().Error($"Error handling a command from {sp.PortDescription}: {ex.Message}");
                    }
                }
        }
    }

    internal void SendCommand(string command, bool processResult = false, int delay = 0)
    {
        // | does not short-circuit and binds tighter than &&, so the test is RunFlag && (SendCmd |
        // processResult). With RunFlag true and SendCmd false, only a call with processResult true
        // is queued.
        if (Model.Instance.RunFlag && Model.Radio.SendCmd | processResult)
        {
            MyLogger.Log().Debug($"Send command {command}, {processResult}, {delay}");
            _sendQueue.Add(new SendQueueEntry(command, processResult, delay));
        }
    }

    public void SetSpeed(int speed)
    {
        // Does nothing before the radio port has been opened.
        if (_serialPort != null) _serialPort.BaudRate = speed;
    }

    public delegate   void AINotificationDelegate(string message);

    public void StopCleaning()
    {
        // Ends CleanIgnoreQueueAsync through its delay; OpenPortsAsync later sees the cancelled
        // source and restarts the loop.
        _cleanIgnoreQueueCancellationTokenSource.Cancel();
    }

    public void StopTimer()
    {
    }
}
