/*
 * Keeps a single shared model of the radio's state, filled from two-letter status messages that
 * the radio sends unasked. The private constructor builds the band table, creates RadioModel,
 * registers one parsing handler per message prefix, starts the RPC server and can launch a
 * separate display executable. LoadedHandler must run after construction: it subscribes to the
 * port's input stream, drops messages listed in the port's ignore queue, hands the rest to
 * RadioModel and forwards them to secondary ports. Most state is static (Config, Radio, the
 * timers, the initialization flags), so it is shared by every instance. Closing and Terminate
 * cancel the token, stop the timers and end the display process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace AvaloniapelraRo.Models
{
    /// <summary>
    /// Any other instance, including one built with the public constructor, sees the same static
    /// Config, Radio, timers and flags. The private constructor passes this instance to RadioModel,
    /// RadioConfiguration, the Radio object and RpcServer.
    /// </summary>
    public class Model : INotifyPropertyChanged
    {
        /// <summary>
        /// Fires every 100 ms once started. Closing stops it, but nothing in this class starts it
        /// or attaches a handler.
        /// </summary>
        public static readonly System.Timers.Timer _checkVoiceMeeterTimer = new System.Timers.Timer(100.0);
        /// <summary>
        /// Set to true only by the DT handler. Nothing here sets it back to false.
        /// </summary>
        public static readonly Swan.Threading.AtomicBoolean AllInitialized = new(false);

        /// <summary>
        /// Signalled by the DT handler together with AllInitialized. A manual-reset event stays
        /// signalled, so every waiter, present or later, passes until something calls Reset.
        /// </summary>
        public static readonly ManualResetEvent AllInitialValuesReceived = new(false);

        public static readonly System.Timers.Timer ApoTimer = new(10000.0);

        /// <summary>
        /// Backing field for Instance, assigned on first access.
        /// </summary>
        private static Model _instance = null;

        /// <summary>
        /// Filled once by the private constructor in ascending frequency order. CalculateBands
        /// takes the first entry whose range contains a frequency, and SelectBand takes the first
        /// entry with a matching selector.
        /// </summary>
        internal readonly System.Collections.Generic.List<BandLimits> _bandLimits =
            new System.Collections.Generic.List<BandLimits>();

        /// <summary>
        /// Span values in Hz, indexed by the digit in an SS type-5 message: digit '3' gives
        /// _span[3] = 10000. Only the digits '0' to '9' map to one of the ten entries; any other
        /// character throws IndexOutOfRangeException.
        /// </summary>
        internal static readonly int[] _span = { 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };
        /// <summary>
        /// Maps a band selector to the last frequency that side used on that band, so SelectBand
        /// can return to it.
        /// </summary>
        private Dictionary<string, int> _bandStack = new Dictionary<string, int>();
        private int _maxPower;

        /// <summary>
        /// Exposed through the AIMessageQueueEvent and AIMessageReceivedQueue properties. Nothing
        /// in this class signals the event or fills the queue.
        /// </summary>
        private AutoResetEvent _aIMessageQueueEvent = new(false);
        private System.Collections.Concurrent.ConcurrentQueue<string> _aIMessageReceivedQueue = new();

        private RadioModel? _radioModel;
        private RadioConfiguration? _radioConfig;

        private Queue<string> _responseQueue = new();
        /// <summary>
        /// Starts with no free slot and allows at most one, so a WaitOne blocks until some caller
        /// releases it; a second Release without a wait in between throws SemaphoreFullException.
        /// </summary>
        private Semaphore _responseSemaphore = new(0, 1);
        /// <summary>
        /// Selector last chosen by SelectBand for each side. The frequency being left is saved
        /// under this key when the next band is selected.
        /// </summary>
        private string _selectorMain = string.Empty;
        private string _selectorSub = string.Empty;

        /// <summary>
        /// Last range found by CalculateBands for each side. It becomes null when the frequency is
        /// outside every range.
        /// </summary>
        private BandLimits? _selectedMainBandLimit;
        private BandLimits? _selectedSubBandLimit;
        private RpcServer? _rpc;
        private Task? _rpcTask;
        private bool _runFlag;
        private Side _selectedSide;
        private CancellationTokenSource? _tokenSource;
        private bool _voiceMeeterConfigured;
        private Version? _version;
        public static ClosedXML.Excel.XLWorkbook Workbook;
        public static ClosedXML.Excel.IXLWorksheet Worksheet;

        /// <summary>
        /// Watchdog with a 50-second interval. Each RM message stops and restarts it. If it ever
        /// elapses, CheckAutoInformation asks the radio to turn auto information back on and starts
        /// it again.
        /// </summary>
        public static System.Timers.Timer CheckAutoInformationTimer { get; } =
            new System.Timers.Timer(50000.0);

        public static Configuration Config { get; set; }
        /// <summary>
        /// Created on first access by the private constructor. The static constructor has already
        /// run, so Config is set when the constructor reads it.
        /// </summary>
        public static Model Instance => _instance ??= new Model();

        public static bool IsClosing { get; set; } = false;

        public static bool IsInitializing { get; set; } = true;

        public static FTdx101D Radio { get; set; }

        public static Swan.Threading.AtomicBoolean RunningSynchronously { get; private set; } = new(false);

        public static int[] StripsToMute { get; private set; } = { 2, 3 };

        internal static Utilities.TransientConfiguration TransientConfiguration { get; set; } =
            new Utilities.TransientConfiguration();

        public Process ExeProcess = null;

        /// <summary>
        /// Runs before any static member is read or any instance is made, so Config holds a
        /// Configuration unless a caller later assigns null through its public setter.
        /// </summary>
        static Model()
        {
            Config = new Configuration();
        }

        /// <summary>
        /// This setter and every hand-written setter below return without raising PropertyChanged
        /// when the new value equals the old one. Otherwise they store the value and raise the
        /// event with the property name as a literal.
        /// </summary>
        public AutoResetEvent AIMessageQueueEvent
        {
            get => _aIMessageQueueEvent;
            set
            {
                if (Equals(_aIMessageQueueEvent, value)) return;
                _aIMessageQueueEvent = value;
                OnPropertyChanged("AIMessageQueueEvent");
            }
        }

        public System.Collections.Concurrent.ConcurrentQueue<string> AIMessageReceivedQueue
        {
            get => _aIMessageReceivedQueue;
            set
            {
                if (Equals(_aIMessageReceivedQueue, value)) return;
                _aIMessageReceivedQueue = value;
                OnPropertyChanged("AIMessageReceivedQueue");
            }
        }


        public RadioModel? RadioModel
        {
            get => _radioModel;
            set
            {
                if (Equals(_radioModel, value)) return;
                _radioModel = value;
                OnPropertyChanged("RadioModel");
            }
        }

        public Queue<string> ResponseQueue
        {
            get => _responseQueue;
            set
            {
                if (Equals(_responseQueue, value)) return;
                _responseQueue = value;
                OnPropertyChanged("ResponseQueue");
            }
        }

        public Semaphore ResponseSemaphore
        {
            get => _responseSemaphore;
            set
            {
                if (Equals(_responseSemaphore, value)) return;
                _responseSemaphore = value;
                OnPropertyChanged("ResponseSemaphore");
            }
        }

        public RpcServer? Rpc
        {
            get => _rpc;
            set
            {
                if (Equals(_rpc, value)) return;
                _rpc = value;
                OnPropertyChanged("Rpc");
            }
        }

        public Task? RpcTask
        {
            get => _rpcTask;
            set
            {
                if (Equals(_rpcTask, value)) return;
                _rpcTask = value;
                OnPropertyChanged("RpcTask");
            }
        }

        public bool RunFlag
        {
            get => _runFlag;
            set
            {
                if (_runFlag == value) return;
                _runFlag = value;
                OnPropertyChanged("RunFlag");
            }
        }

        public Side SelectedSide
        {
            get => _selectedSide;
            set
            {
                if (_selectedSide == value) return;
                _selectedSide = value;
                OnPropertyChanged("SelectedSide");
            }
        }

        public CancellationTokenSource? TokenSource
        {
            get => _tokenSource;
            set
            {
                if (Equals(_tokenSource, value)) return;
                _tokenSource = value;
                OnPropertyChanged("TokenSource");
            }
        }

        /// <summary>
        /// The setter is private, so only code inside Model can change this flag.
        /// </summary>
        public bool VoiceMeeterConfigured
        {
            get => _voiceMeeterConfigured;
            private set
            {
                if (_voiceMeeterConfigured == value) return;
                _voiceMeeterConfigured = value;
                OnPropertyChanged("VoiceMeeterConfigured");
            }
        }

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                if (_isRunning == value) return;
                _isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        private bool _isRunning = false;

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// The order of the steps matters. The token source and RadioModel come first because the
        /// handlers registered later dereference RadioModel. The RPC server starts without being
        /// awaited. The display executable is launched last and only outside design mode.
        /// </summary>
        private Model()
        {
            // The version is used only in this log line. LoadedHandler reads it again into
            // _version.
            var version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version;
            Utilities.MyLogger.Log().Info($"Creating Model version {version}");

            // With a fresh token source created here, Terminate always has something to cancel on
            // the singleton.
            TokenSource = new CancellationTokenSource();
            Debug.Assert(App.Services != null, "App.Services != null");

            RadioModel = new RadioModel(this);

            // Bounds are in hertz: 1.4e7 to 1.435e7 is 14,000,000 to 14,350,000. An instance is
            // built with the bounds first, then its label and its selector code.
            _bandLimits.Add(new BandLimits(1.81e6, 2e6, "1.8", "00"));
            _bandLimits.Add(new BandLimits(3.5e6, 3.8e6, "3.5", "01"));
            _bandLimits.Add(new BandLimits(5.28585e6, 5.40650e6, "5", "02"));
            _bandLimits.Add(new BandLimits(7e6, 7.2e6, "7", "03"));
            _bandLimits.Add(new BandLimits(1.01e7, 1.015e7, "10", "04"));
            _bandLimits.Add(new BandLimits(1.4e7, 1.435e7, "14", "05"));
            _bandLimits.Add(new BandLimits(1.8068e7, 1.8168e7, "18", "06"));
            _bandLimits.Add(new BandLimits(2.1e7, 2.145e7, "21", "07"));
            _bandLimits.Add(new BandLimits(2.489e7, 2.499e7, "24.5", "08"));
            _bandLimits.Add(new BandLimits(2.8e7, 2.97e7, "28", "09"));
            _bandLimits.Add(new BandLimits(5.0e7, 5.2e7, "50", "10"));
            _bandLimits.Add(new BandLimits(7.0e7, 7.05e7, "70", "17"));

            // LoadedHandler replaces this with a new instance. Until then, EX messages go to this
            // one.
            _radioConfig = new RadioConfiguration(this);

            Radio = new FTdx101D(this);
            // Each handler receives the whole message and reads its fields at fixed positions from
            // index 2, just after the two-letter prefix it is registered under. Handlers that use
            // int.Parse throw on non-digit fields; the exception goes to whoever invoked the
            // handler.
            InitializeAutoInformationProcessor();
            // The handler is attached here, but the timer is only started by an RM message or by
            // this handler itself.
            CheckAutoInformationTimer.Elapsed += CheckAutoInformation;
            Rpc = new RpcServer(this);
            // The task from StartAsync is stored, not awaited, so the server runs alongside the
            // rest of start-up.
            RpcTask = Rpc.StartAsync();
            ExeProcess = null;
            // The designer previewer never launches the external process.
            if (!Avalonia.Controls.Design.IsDesignMode)
            {
                // With no path configured, nothing is launched. A configured path that does not
                // exist falls back to the relative path below, which is resolved against the
                // process's current directory.
                if (Config?.ScreenExecutableConfig.Path != null)
                {
                    string programPath = Config.ScreenExecutableConfig.Path;
                    ProcessStartInfo info = new ProcessStartInfo();
                    if (File.Exists(programPath))
                    {
                        Utilities.MyLogger.Log().Info("display window executable is " + programPath);
                    }
                    else
                    {
                        programPath = @"../Screen/calnoTo.exe";
                        Utilities.MyLogger.Log().Info("display window executable is " + programPath);
                    }

                    info.FileName = programPath;
                    info.CreateNoWindow = false;
                    // With UseShellExecute false, the file is started directly as a process rather
                    // than through the shell.
                    info.UseShellExecute = false;
                    info.WindowStyle = ProcessWindowStyle.Normal;
                    info.Arguments = "";
                    // A failed start is logged and leaves ExeProcess null, so Terminate then has
                    // no process to kill.
                    try
                    {
                        Utilities.MyLogger.Log().Info("Starting display window executable " + programPath);
                        ExeProcess = Process.Start(info);
                    }
                    catch (Exception ex)
                    {
                        Utilities.MyLogger.Log().Error("Failed to start display window executable " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an instance that holds only the given token source. It creates no RadioModel,
        /// registers no handlers, starts no server and does not replace Instance. If null is
        /// passed, Terminate's TokenSource!.Cancel() call throws.
        /// </summary>
        public Model(CancellationTokenSource? tokenSource)
        {
            this.TokenSource = tokenSource;
        }


        /// <summary>
        /// The func value is passed unchanged to RadioModel.Ant3Function, including values outside
        /// 0 to 3.
        /// </summary>
        public void Antenna3FunctionChanged(int func)
        {
            var str = func switch
            {
                1 => "R/T1",
                2 => "R/T2",
                3 => "RANT",
                0 => "Ant 3",
                _ => "N/A"
            };
            RadioModel!.Ant3Function = func;
        }

        /// <summary>
        /// Looks up the band range and band-plan description for the current frequency of one side
        /// and pushes them into RadioModel. Side values other than Main and Sub do nothing.
        /// </summary>
        internal void CalculateBands(Side side)
        {
            switch (side)
            {
                case Side.Main:
                {
                    var mainFreq = this.RadioModel!.FrequencyMain;
                    // Bounds are inclusive at both ends. For example, 14,074,000 lies within
                    // 14,000,000 to 14,350,000 and matches that entry; 14,400,000 matches no
                    // entry, so limit is null.
                    var limit = _bandLimits.Find(bl =>
                        bl.Min <= mainFreq && bl.Max >= mainFreq);

                    // MainBand is reassigned only when the range changes. A null result updates
                    // _selectedMainBandLimit but leaves MainBand at the last band found.
                    if (limit != _selectedMainBandLimit)
                    {
                        _selectedMainBandLimit = limit;
                        if (limit != null) this.RadioModel!.MainBand = limit;
                    }

                    Debug.Assert(Config != null, "Config != null");
                    // The band-plan description is refreshed on every call, even when the band has
                    // not changed.
                    var desc = Config!.BandPlan.FindEntry(mainFreq);
                    this.RadioModel!.MainBpDesc = desc;
                }
                    break;

                case Side.Sub:
                {
                    var subFreq = this.RadioModel!.FrequencySub;
                    var limit = _bandLimits.Find(bl =>
                        bl.Min <= subFreq && bl.Max >= subFreq);

                    if (limit != _selectedSubBandLimit)
                    {
                        _selectedSubBandLimit = limit;
                        if (limit != null) this.RadioModel.SubBand = limit;
                    }

                    var desc = Config.BandPlan.FindEntry(subFreq);
                    this.RadioModel.SubBpDesc = desc;
                }
                    break;
            }
        }

        /// <summary>
        /// Runs on a timer thread when the watchdog elapses. It turns auto information back on and
        /// restarts the watchdog, so a radio that stays silent is asked again every 50 seconds.
        /// </summary>
        private void CheckAutoInformation(object? sender, System.Timers.ElapsedEventArgs e)
        {
            Radio?.SetAutoInformation(true);
            CheckAutoInformationTimer?.Start();
        }

        /// <summary>
        /// Terminate runs first so the display process ends and the token is cancelled before the
        /// timers stop and RadioModel closes. RadioModel must be non-null, which holds for the
        /// singleton.
        /// </summary>
        public void Closing()
        {
            Terminate();
            CheckAutoInformationTimer?.Stop();
            _checkVoiceMeeterTimer?.Stop();
            this.RadioModel!.Closing();
        }

        /// <summary>
        /// Registers one parsing action per message prefix. Where a handler reads a side or VFO
        /// character, '0' selects main and '1' selects sub, and other characters are mostly
        /// ignored.
        /// </summary>
        private void InitializeAutoInformationProcessor()
        {
            Debug.Assert(this.RadioModel != null, "RadioModel != null");
            AutoinformationProcessor.AddAction("AC", (s =>
            {
                // The status character is at index 4. '1' sets AtuStatus true; any other character
                // sets it false.
                var atu = s[4];

                this.RadioModel!.AtuStatus = atu == '1';
            }));
            // Gain is three digits from index 3. Updates within 5 of the stored value are ignored,
            // so small jitter raises no change: with 100 stored, a report of 104 is dropped and
            // 110 is applied.
            AutoinformationProcessor.AddAction("AG", (s =>
            {
                var mode = s.Substring(2, 1);
                var level = s.Substring(3, 3);
                var l = int.Parse(level);
                switch (mode)
                {
                    case "0":
                        if (Math.Abs(this.RadioModel!.AFGainMain - l) > 5)
                        {
                            this.RadioModel!.AFGainMain = l;
                        }

                        break;
                    case "1":
                        if (Math.Abs(this.RadioModel!.AFGainSub - l) > 5)
                        {
                            this.RadioModel!.AFGainSub = l;
                        }

                        break;
                }
            }));
            AutoinformationProcessor.AddAction("AI", (s =>
            {
                // A '0' at index 2 means auto information was reported off, so it is turned back
                // on and the event is logged as an error.
                var value = s[2];
                if (value == '0')
                {
                    Radio?.SetAutoInformation(true);
                    Utilities.MyLogger.Log().Error("Auto Information was off - turning back on");
                }
            }));
            AutoinformationProcessor.AddAction("AN", (s =>
            {
                // The antenna number is kept as the raw character, not converted to a number.
                var num = s[2];
                var val = s[3];
                switch (num)
                {
                    case '0':
                        this.RadioModel!.MainAntNo = val;
                        break;
                    case '1':
                        this.RadioModel!.SubAntNo = val;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("AO", (s =>
            {
                // Three digits from index 2. A non-numeric field makes int.Parse throw.
                var value = s.Substring(2, 3);
                var i = int.Parse(value);
                this.RadioModel!.AmcOutputLevel = i;
            }));
            AutoinformationProcessor.AddAction("AV", (s =>
            {
                // Unlike most handlers, this one checks length and uses TryParse, so short or
                // non-numeric messages are silently ignored.
                if (s.Length >= 5)
                {
                    var value = s.Substring(2, 3);
                    var b = int.TryParse(value, out var i);
                    if (b)
                    {
                        this.RadioModel!.AntiVoxLevel = i;
                    }
                }
            }));
            AutoinformationProcessor.AddAction("BC", (s =>
            {
                var sideval = s[2];
                var val = s[3];
                switch (sideval)
                {
                    case '0':
                        this.RadioModel!.DnfMain = val == '1';
                        break;
                    case '1':
                        this.RadioModel!.DnfSub = val == '1';
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("BI", (s =>
            {
                var val = s[2];
                this.RadioModel!.BreakIn = val == '1';
            }));
            AutoinformationProcessor.AddAction("BP", (s =>
            {
                // Index 2 selects the side and index 3 selects what the three-digit field at 4
                // means. With '0', the field "001" means on. With '1', it is a frequency in tens
                // of Hz: "150" becomes 1500.
                var val = s[2];
                var calc = s[3];
                var fval = s.Substring(4, 3);
                switch (calc)
                {
                    case '0':
                        switch (val)
                        {
                            case '0':
                                this.RadioModel!.MainNotchState = fval == "001";
                                break;
                            case '1':
                                this.RadioModel!.SubNotchState = fval == "001";
                                break;
                        }

                        break;
                    case '1':
                        switch (val)
                        {
                            case '0':
                                this.RadioModel!.MainNotchF = int.Parse(fval) * 10;
                                break;
                            case '1':
                                this.RadioModel!.SubNotchF = int.Parse(fval) * 10;
                                break;
                        }

                        break;
                }
            }));
            AutoinformationProcessor.AddAction("CF", (s =>
            {
                // Index 2 is the side and index 4 the function. Function '0' reads the RX and TX
                // states at indexes 5 and 6. Function '1' reads five digits from index 5 as a
                // clarifier frequency.
                var val = s[2];
                var func = s[4];
                var rxState = s[5];
                var txstate = s[6];

                switch (func)
                {
                    case '0':
                        switch (val)
                        {
                            case '0':
                                this.RadioModel!.MainRXClarifier = rxState == '1';
                                this.RadioModel!.MainTXClarifier = txstate == '1';
                                break;
                            case '1':
                                this.RadioModel!.SubRXClarifier = rxState == '1';
                                this.RadioModel!.SubTXClarifier = txstate == '1';
                                break;
                        }

                        break;
                    case '1':
                        var hz = s.Substring(5, 5);
                        switch (val)
                        {
                            case '0':
                                this.RadioModel!.MainClarifierFrequency = int.Parse(hz);
                                break;
                            case '1':
                                this.RadioModel!.SubClarifierFrequency = int.Parse(hz);
                                break;
                        }

                        break;
                }
            }));
            AutoinformationProcessor.AddAction("CO", (s =>
            {
                var val = s[2];
                var sub = s[3];

                // The four-digit field at index 4 is a state when it equals "0001" and a frequency
                // otherwise. In cases '0' and '1', any side character other than '0' updates the
                // sub side; cases '2' and '3' ignore unknown sides.
                var fval = s.Substring(4, 4);
                switch (sub)
                {
                    case '0':
                        if (val == '0')
                            this.RadioModel!.ContourMain = fval == "0001";
                        else
                            this.RadioModel!.ContourSub = fval == "0001";
                        break;
                    case '1':
                        var i = int.Parse(fval);
                        if (val == '0')
                            this.RadioModel!.ContourMainFreq = i;
                        else
                            this.RadioModel!.ContourSubFreq = i;
                        break;
                    case '2':
                        switch (val)
                        {
                            case '0':
                                this.RadioModel!.APFMain = fval == "0001";
                                break;
                            case '1':
                                this.RadioModel!.APFSub = fval == "0001";
                                break;
                        }

                        break;
                    case '3':
                        switch (val)
                        {
                            case '0':
                                this.RadioModel!.APFrequencyMain = int.Parse(fval);
                                break;
                            case '1':
                                this.RadioModel!.APFrequencySub = int.Parse(fval);
                                break;
                        }

                        break;
                }
            }));
            AutoinformationProcessor.AddAction("CS", (s =>
            {
                var val = s[2];
                this.RadioModel!.CwSpot = val == '1';
            }));
            AutoinformationProcessor.AddAction("DT", (_ =>
            {
                // Marks the end of the initial value dump: the flag is raised and anyone blocked
                // on AllInitialValuesReceived is released.
                AllInitialized.Value = true;
                AllInitialValuesReceived.Set();
            }));
            // Ignored while _radioConfig is null.
            AutoinformationProcessor.AddAction("EX", (s => { _radioConfig?.ProcessEXMessage(s); }));
            AutoinformationProcessor.AddAction("FA", (s =>
            {
                // Nine digits from index 2 give the frequency in Hz: "FA014074000" sets
                // FrequencyMain to 14074000.
                var hz = s.Substring(2, 9);
                var i = int.Parse(hz);
                this.RadioModel!.FrequencyMain = i;
            }));
            AutoinformationProcessor.AddAction("FB", (s =>
            {
                var hz = s.Substring(2, 9);
                var i = int.Parse(hz);
                this.RadioModel!.FrequencySub = i;
            }));
            AutoinformationProcessor.AddAction("FD", (s =>
            {
                var side = s[2];
                var type = s[4];

                int hz;

                // The type character at index 4 selects how the nine digits from index 5 are read.
                // For type '0', half the main span is subtracted: with a span of 100000, a value
                // of 14100000 gives 14050000.
                switch (type)
                {
                    case '0':
                        var delta = s.Substring(5, 9);
                        hz = int.Parse(delta) - this.RadioModel!.SSSpanMain / 2;
                        this.RadioModel!.SSStartFrequencyMain = hz;
                        break;
                    case '1':
                        var start = s.Substring(5, 9);
                        hz = int.Parse(start);
                        this.RadioModel!.SSStartFrequencyMain = hz;
                        break;
                    case '2':
                        var center = s.Substring(5, 9);
                        hz = int.Parse(center);
                        this.RadioModel!.SSStartFrequencyMain = hz;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("GT", (s =>
            {
                var side = s[2];
                var level = s[3];
                // The AGC character is capped at '4', so '5' to '9' are stored as '4'.
                if (level >= '4') level = '4';

                switch (side)
                {
                    case '0':
                        this.RadioModel!.AGCMain = level;
                        break;
                    case '1':
                        this.RadioModel!.AGCSub = level;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("ID", (s =>
            {
                var id = s.Substring(2, 4);
                this.RadioModel!.ID = int.Parse(id);
                // An ID of 681 gives MaxPower 100; every other ID gives 200.
                this.RadioModel!.MaxPower = this.RadioModel!.ID == 681 ? 100 : 200;
            }));
            AutoinformationProcessor.AddAction("IF", (s =>
            {
                // The message is expected to be 28 characters. A different length is logged but
                // parsing continues, so a shorter message can still throw when index 26 is read.
                var length = s.Length;
                if (length != 28) Utilities.MyLogger.Log().Error($"Length error in IF response {s} : {length}");
                var mem = s.Substring(2, 3);
                var b = int.TryParse(mem, out var i);
                if (b) this.RadioModel!.Mem = i;

                // Five characters from index 14 are the clarifier offset. Indexes 19 to 26 each
                // carry one flag or code.
                var hz = s.Substring(14, 5);
                var l = int.Parse(hz);
                this.RadioModel!.MainClarifierFrequency = l;

                var rx = s[19];
                this.RadioModel!.MainRXClarifier = rx == '1';

                var tx = s[20];
                this.RadioModel!.MainTXClarifier = tx == '1';

                var mode = s[21];
                this.RadioModel!.ModeMain = mode;

                var tune = s[22];
                this.RadioModel!.TuneSource = tune;

                var ctcss = s[23];
                this.RadioModel!.CTCSSState = ctcss;

                var shift = s[26];
                this.RadioModel!.MainShiftDirection = shift;
            }));
            AutoinformationProcessor.AddAction("IS", (s =>
            {
                var vfo = s.Substring(2, 1);
                // The VFO is at index 2 and five digits from index 4 give the shift; index 3 is
                // skipped.
                var hz = s.Substring(4, 5);
                var i = int.Parse(hz);

                switch (vfo)
                {
                    case "0":
                        this.RadioModel!.MainShift = i;
                        break;
                    case "1":
                        this.RadioModel!.SubShift = i;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("KR", (s =>
            {
                var value = s[2] == '1';
                this.RadioModel!.KeyerState = value;
            }));
            AutoinformationProcessor.AddAction("MD", (s =>
            {
                var vfo = s[2];
                var mode = s[3];
                // Any VFO character other than '0' updates the sub side.
                if (vfo == '0')
                {
                    this.RadioModel!.ModeMain = mode;
                }
                else
                {
                    this.RadioModel!.ModeSub = mode;
                }
            }));
            AutoinformationProcessor.AddAction("MG", (s =>
            {
                var gain = s.Substring(2, 3);
                var i = int.Parse(gain);
                this.RadioModel!.MicGain = i;
            }));
            AutoinformationProcessor.AddAction("ML", (s =>
            {
                var type = s[2];
                // Type '0' treats "001" as monitor on. Type '1' parses the same three digits as a
                // level.
                var value = s.Substring(3, 3);

                switch (type)
                {
                    case '0':
                        this.RadioModel!.MonitorState = value == "001";
                        break;
                    case '1':
                        this.RadioModel!.MonitorLevel = int.Parse(value);
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("MS", (s =>
            {
                var left = s[2];
                var right = s[3];

                // Each meter selection is a single digit converted by subtracting '0': '3' becomes
                // 3.
                this.RadioModel!.LeftMeter = left - '0';
                this.RadioModel!.RightMeter = right - '0';
            }));
            AutoinformationProcessor.AddAction("NB", (s =>
            {
                var type = s[2];
                var state = s[3];
                switch (type)
                {
                    case '0':
                        this.RadioModel!.NbMainState = state == '1';
                        break;
                    case '1':
                        this.RadioModel!.NbSubState = state == '1';
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("NL", (s =>
            {
                // The level is read from index 3, so index 2 is skipped.
                var level = s.Substring(3, 3);
                var i = int.Parse(level);
                this.RadioModel!.NoiseBlankerLevel = i;
            }));
            AutoinformationProcessor.AddAction("KP", (s =>
            {
                var pitch = s.Substring(2, 2);
                var i = int.Parse(pitch);
                this.RadioModel!.KeyerPitch = i;
            }));
            AutoinformationProcessor.AddAction("KS", (s =>
            {
                var speed = s.Substring(2, 3);
                var i = int.Parse(speed);
                this.RadioModel!.KeyerSpeed = i;
            }));
            AutoinformationProcessor.AddAction("OI", (s =>
            {
                // Uses the same layout as IF but fills the sub-side fields, and has no length
                // check, so a short message throws.
                var mem = s.Substring(2, 3);
                var i = int.Parse(mem);
                this.RadioModel!.Mem = i;

                var hz = s.Substring(14, 5);
                var l = int.Parse(hz);
                this.RadioModel!.SubClarifierFrequency = l;

                var rx = s[19];
                this.RadioModel!.SubRXClarifier = rx == '1';

                var tx = s[20];
                this.RadioModel!.SubTXClarifier = tx == '1';

                var mode = s[21];
                this.RadioModel!.ModeSub = mode;

                var tune = s[22];
                this.RadioModel!.TuneSource = tune;

                var ctcss = s[23];
                this.RadioModel!.CTCSSState = ctcss;

                var shift = s[26];
            }));
            AutoinformationProcessor.AddAction("PC", (s =>
            {
                var power = s.Substring(2, 3);
                var i = int.Parse(power);
                this.RadioModel!.PowerOutput = i;
            }));
            AutoinformationProcessor.AddAction("RF", (s =>
            {
                var type = s[2];
                var roof = s[3];
                switch (type)
                {
                    case '0':
                        this.RadioModel!.RoofingMain = roof;
                        break;
                    case '1':
                        this.RadioModel!.RoofingSub = roof;
                        break;
                }
            }));
            // Uses the same 5-step dead band as AG: a stored 100 ignores 104 and accepts 110.
            AutoinformationProcessor.AddAction("RG", (s =>
            {
                var mode = s.Substring(2, 1);
                var level = s.Substring(3, 3);
                var l = int.Parse(level);
                switch (mode)
                {
                    case "0":
                        if (Math.Abs(this.RadioModel!.RFGainMain - l) > 5)
                        {
                            this.RadioModel!.RFGainMain = l;
                        }

                        break;
                    case "1":
                        if (Math.Abs(this.RadioModel!.RFGainSub - l) > 5)
                        {
                            this.RadioModel!.RFGainSub = l;
                        }

                        break;
                }
            }));
            AutoinformationProcessor.AddAction("RL", (s =>
            {
                var type = s.Substring(2, 1);
                // Two digits from index 3, with the side at index 2.
                var value = s.Substring(3, 2);
                var val = int.Parse(value);
                switch (type)
                {
                    case "0":
                        this.RadioModel!.NoiseReductionMain = val;
                        break;
                    case "1":
                        this.RadioModel!.NoiseReductionSub = val;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("RS", (s =>
            {
                var type = s.Substring(2, 1);
                // Only type '0' triggers a re-read of the menu parameters.
                if (type == "0") Radio?.RefreshMenuParameters();
            }));
            AutoinformationProcessor.AddAction("SH", (s =>
            {
                var type = s.Substring(2, 1);
                // The side is at index 2 and the two-digit width at index 4; index 3 is skipped.
                var width = s.Substring(4, 2);
                var i = int.Parse(width);
                switch (type)
                {
                    case "0":
                        Debug.Assert(this.RadioModel != null, "RadioModel != null");
                        this.RadioModel.MainWidth = i;
                        break;
                    case "1":
                        Debug.Assert(this.RadioModel != null, "RadioModel != null");
                        this.RadioModel.SubWidth = i;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("SY", (s =>
            {
                var value = s[2];
                this.RadioModel!.SyncMode = value;
            }));
            AutoinformationProcessor.AddAction("FR", (s =>
            {
                var num = s[2];
                var val = s[3];
                // Two independent flags: '0' at index 2 sets RxMain, and '0' at index 3 sets
                // RxSub.
                this.RadioModel!.RxMain = num == '0';
                this.RadioModel!.RxSub = val == '0';
            }));
            AutoinformationProcessor.AddAction("PA", (s =>
            {
                var num = s[2];
                var val = s[3];
                switch (num)
                {
                    case '0':
                        this.RadioModel!.MainAmpNo = val;
                        break;
                    case '1':
                        this.RadioModel!.SubAmpNo = val;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("PL", (s =>
            {
                var value = s.Substring(2, 3);
                var l = int.Parse(value);
                this.RadioModel!.SpeechProcLevel = l;
            }));
            AutoinformationProcessor.AddAction("PR", (s =>
            {
                var type = s[2];
                var value = s[3];
                switch (type)
                {
                    case '0':
                        this.RadioModel!.SpeechProcState = value == '1';
                        break;
                    case '1':
                        this.RadioModel!.MicEqualizerState = value == '1';
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("RA", (s =>
            {
                var num = s[2];
                var val = s[3];
                switch (num)
                {
                    case '0':
                        this.RadioModel!.MainAttNo = val;
                        break;
                    case '1':
                        this.RadioModel!.SubAttNo = val;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("NR", (s =>
            {
                var type = s[2];
                var value = s[3];
                switch (type)
                {
                    case '0':
                        this.RadioModel!.DnrMain = value == '1';
                        break;
                    case '1':
                        this.RadioModel!.DnrSub = value == '1';
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("FT", (s =>
            {
                var value = s[2];
                // Any character other than '0' or '1' leaves TxSide unchanged.
                switch (value)
                {
                    case '0':
                        this.RadioModel!.TxSide = Side.Main;
                        break;
                    case '1':
                        this.RadioModel!.TxSide = Side.Sub;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("RM", (s =>
            {
                // Meter values are 0 to 255 scaled to 0 to 100 and truncated: 128 gives (int)(100
                // * 128 / 255) = 50. Both meter cases restart the 50-second watchdog, so regular
                // meter messages keep it from firing.
                switch (s[2])
                {
                    case '0':
                    {
                        var mainval = s.Substring(3, 3);
                        double i = int.Parse(mainval);
                        this.RadioModel!.SMeterMain = (int)(100.0 * (i / 255.0));

                        var subval = s.Substring(6, 3);
                        double j = int.Parse(subval);
                        this.RadioModel!.SMeterSub = (int)(100.0 * (j / 255.0));

                        CheckAutoInformationTimer?.Stop();
                        CheckAutoInformationTimer?.Start();
                    }
                        break;
                    case '9':
                    {
                        var val = s.Substring(3, 3);
                        double i = int.Parse(val);
                        // The raw value is divided by 2.3, truncated, then reduced by 6: 100 gives
                        // (int)43.47 - 6 = 37.
                        int temp = (int)(i / 2.3) - 6;
                        this.RadioModel!.Temperature = temp;

                        CheckAutoInformationTimer?.Stop();
                        CheckAutoInformationTimer?.Start();
                    }
                        break;
                }
            }));
            // Spectrum-scope messages go to ProcessSsMessage, a named method because it has
            // several branches and calls out to the RPC client.
            AutoinformationProcessor.AddAction("SS", ProcessSsMessage);
            AutoinformationProcessor.AddAction("ST", (s =>
            {
                var value = s[2];
                this.RadioModel!.Split = value;
            }));
            AutoinformationProcessor.AddAction("VD", (s =>
            {
                var value = s.Substring(2, 2);
                var i = int.Parse(value);
                this.RadioModel!.VoxDelay = i;
            }));
            AutoinformationProcessor.AddAction("VG", (s =>
            {
                var value = s.Substring(2, 3);
                var b = int.TryParse(value, out var i);
                if (b)
                {
                    this.RadioModel!.VoxGain = i;
                }
            }));
            AutoinformationProcessor.AddAction("VS", (s =>
            {
                var value = s[2];
                // Characters other than '0' and '1' leave VFOSelected unchanged.
                switch (value)
                {
                    case '0':
                        this.RadioModel!.VFOSelected = 0;
                        break;
                    case '1':
                        this.RadioModel!.VFOSelected = 1;
                        break;
                }
            }));
            AutoinformationProcessor.AddAction("VX", (s =>
            {
                var value = s[2];
                this.RadioModel!.VoxState = value == '1';
            }));
        }

        /// <summary>
        /// Must run after construction, since it uses the Radio object and its Port. It subscribes
        /// once to the port's input stream and ends initialization. Calling it again would add a
        /// second subscription and process every message twice.
        /// </summary>
        public void LoadedHandler()
        {
            _version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version;

            _radioConfig = new RadioConfiguration(this);


            Debug.Assert(Radio != null, "Radio != null");
            Debug.Assert(Radio.Port != null, "Radio.Port != null");
            // The filter runs on each incoming message before any processing.
            Radio.Port.InputStream
                .Where(s =>
                {
                    var ignores = Radio.Port.IgnoreQueue;
                    bool result;
                    // The ignore queue is locked because other code can add entries while messages
                    // arrive.
                    lock (Radio.Port.IgnoreQueue)
                    {
                        var ige = ignores
                            .Where(ige => ige.Ignore == s);
                        var results = ige.ToList();
                        if (!results.Any())
                        {
                            result = true;
                        }
                        else
                        {
                            // One matching entry is removed per suppressed message, so each entry
                            // swallows exactly one message. If the same text is queued twice, its
                            // first two arrivals are dropped.
                            var ignoreQueueEntry = results.First();
                            ignores.Remove(ignoreQueueEntry);
                            result = false;
                        }
                    }

                    return result;
                })
                .Subscribe((string newValue) =>
                {
                    ProcessAiMessage(newValue);
                    Radio.Port.ForwardToSecondaryPorts(newValue);
                });

            // Cleared only after the subscription is in place.
            IsInitializing = false;
        }

        // This method is called by Set accessor of each property.
        // The CallerMemberName attribute that is applied to the optional propertyName
        // parameter causes the property name of the caller to be substituted as an argument.
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Passes one message to RadioModel and keeps the subscription alive by logging any failure
        /// instead of letting it escape. The only exception let through is
        /// ThreadInterruptedException.
        /// </summary>
        private void ProcessAiMessage(string s)
        {
            Debug.Assert(App.Services != null, "App.Services != null");
            Debug.Assert(this.RadioModel != null, "RadioModel != null");

            try
            {
                this.RadioModel!.AiMessageReceived(s);
            }

            catch (ThreadInterruptedException)
            {
                // An interrupt is rethrown so a thread being interrupted is not kept running by
                // the catch-all below.
                throw;
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                Utilities.MyLogger.Log().Error("Error in AIProcessor ThreadProc " + ex.Message);
            }

            // Yields the rest of the time slice after each message.
            Thread.Yield();
        }

        /// <summary>
        /// The VFO is at index 2 and the field type at index 3. Type '4' is a level, '5' a span
        /// digit and '6' a mode character; other types are ignored. The RPC client, when present,
        /// is told of each change.
        /// </summary>
        private void ProcessSsMessage(string s)
        {
            var vfo = s[2];
            var type = s[3];
            switch (type)
            {
                case '4':
                    var levelVal = s.Substring(4, 5);
                    var level = double.Parse(levelVal, System.Globalization.CultureInfo.InvariantCulture);
                    // The level is parsed with the invariant culture, so a decimal point works
                    // under any locale, then doubled and truncated: "010.5" becomes 21.
                    var i = (int)(level * 2);
                    switch (vfo)
                    {
                        case '0':
                            this.RadioModel!.SSLevelMain = i;
                            break;
                        case '1':
                            this.RadioModel!.SSLevelSub = i;
                            break;
                    }

                    // Sent even when the VFO character matched neither case.
                    AppRPC.JsonRpc?.SetLevelSlider(vfo, i);
                    break;
                case '5':
                    // Span updates are dropped while Radio is null.
                    if (Radio != null)
                    {
                        var span = s[4];
                        switch (vfo)
                        {
                            case '0':
                                this.RadioModel!.SSSpanMain = _span[span - '0'];
                                AppRPC.JsonRpc?.SetSpan(vfo, span);
                                break;
                            case '1':
                                this.RadioModel!.SSSpanSub = _span[span - '0'];
                                AppRPC.JsonRpc?.SetSpan(vfo, span);
                                break;
                        }
                    }

                    break;
                case '6':
                    var mode = s[4];
                    switch (vfo)
                    {
                        case '0':
                            this.RadioModel!.SSModeMain = mode;
                            AppRPC.JsonRpc?.SetSSMode(vfo, mode);
                            break;
                        case '1':
                            this.RadioModel!.SSModeSub = mode;
                            AppRPC.JsonRpc?.SetSSMode(vfo, mode);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Switches one side to the band with the given selector. The frequency being left is saved
        /// under the previous selector. The new frequency is the one last used on the target band,
        /// or the band's midpoint if it has not been visited. An unknown selector does nothing.
        /// </summary>
        public void SelectBand(Side side, string selector)
        {
            Utilities.MyLogger.Log().Debug($"SelectBand {side} : {selector}");
            var limits = _bandLimits.Where(b => b.BandSelector == selector).ToList();
            if (limits.Count == 0) return;

            // Midpoint example: for 14,000,000 to 14,350,000, the span is 350,000, the increment
            // 175,000 and the new frequency 14,175,000.
            var span = limits[0].Max - limits[0].Min;
            var inc = span / 2;
            var newFreq = limits[0].Min + inc;
            switch (side)
            {
                case Side.Main:
                    // Saved before the lookup so a later switch back restores this exact
                    // frequency.
                    _bandStack[_selectorMain] = this.RadioModel!.FrequencyMain;
                    // The stored frequency for the target band takes precedence over the midpoint.
                    if (_bandStack.ContainsKey(selector))
                    {
                        this.RadioModel!.FrequencyMain = _bandStack[selector];
                    }
                    else
                    {
                        if (newFreq != null) this.RadioModel!.FrequencyMain = (int)newFreq;
                    }

                    _selectorMain = selector;
                    break;
                case Side.Sub:
                    _bandStack[_selectorSub] = this.RadioModel!.FrequencySub;
                    if (_bandStack.ContainsKey(selector))
                    {
                        this.RadioModel!.FrequencySub = _bandStack[selector];
                    }
                    else
                    {
                        if (newFreq != null) this.RadioModel!.FrequencySub = (int)newFreq;
                    }

                    _selectorSub = selector;

                    break;
            }
        }


        /// <summary>
        /// Helper that returns true and raises PropertyChanged only when the value differs under
        /// the default equality comparer.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Ends the application with the given exit code. It does nothing when the application is
        /// missing or is not a classic desktop application.
        /// </summary>
        public static void Shutdown(int exitCode)
        {
            var desktop = Avalonia.Application.Current?.ApplicationLifetime as Avalonia.Controls.ApplicationLifetimes
                .IClassicDesktopStyleApplicationLifetime;
            desktop?.Shutdown(exitCode);
        }

        /// <summary>
        /// Cancels the shared token, then kills the display process if it is still running and
        /// waits for it to exit.
        /// </summary>
        public void Terminate()
        {
            Utilities.MyLogger.Log().Info("Terminating");

            // TokenSource must be non-null here; the null-forgiving operator does not check it.
            TokenSource!.Cancel();


            if (ExeProcess != null)
            {
                // A process that has already exited is left as it is.
                if (!ExeProcess.HasExited)
                {
                    try
                    {
                        ExeProcess.Kill();
                        ExeProcess.WaitForExit();
                    }
                    catch (Exception ex)
                    {
                        Utilities.MyLogger.Log().Error("Failed to terminate process: " + ex.Message);
                    }
                    finally
                    {
                        // Disposal and clearing happen whether or not Kill succeeded, so a second
                        // Terminate does not try the same process again.
                        ExeProcess.Dispose();
                        ExeProcess = null;
                    }
                }
            }
        }

        /// <summary>
        /// Setting RunFlag to true raises PropertyChanged only the first time; later calls find the
        /// same value and raise nothing.
        /// </summary>
        public void ReadyToRun()
        {
            RunFlag = true;
        }
    }
}
