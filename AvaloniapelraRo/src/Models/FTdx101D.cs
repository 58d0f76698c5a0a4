/*
 * Builds semicolon-terminated command strings for the radio and passes each one to a CatPort
 * through SendCommand, which discards commands while Model.IsInitializing is set. Setters turn
 * plain numbers into fixed-width, zero-padded fields, so callers never deal with the string
 * layout. SendCommandPause wraps a command in 100-unit delays and is used for EX menu reads and
 * writes, band changes and some mode changes. GetInitialValues sends a long, fixed sequence of
 * queries. The history list and both history timers are static, so every instance shares them.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using AvaloniapelraRo.Utilities;
using AvaloniapelraRo.ViewModels;
using ClosedXML.Excel;
using System.IO.Ports;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Avalonia.Data;
using Microsoft.Extensions.DependencyInjection;
using Timer = System.Timers.Timer;

namespace AvaloniapelraRo.Models
{
    public class FTdx101D
    {
        private readonly Model _model;
        private readonly RadioModel _radio;
        /// <summary>
        /// Seconds. The timers take milliseconds, hence the factor of 1000 here and in
        /// SetHistoryTimeout. Changing this field alone does not retune timers that already exist.
        /// </summary>
        public static int HistoryDelay = 10;
        private static readonly Timer _historyTimerMain = new(HistoryDelay * 1000);
        private static readonly Timer _historyTimerSub = new(HistoryDelay * 1000);
        public readonly CatPort Port;
        /// <summary>
        /// Static, so every instance and every caller sees the same list; ClearHistory empties it
        /// for all of them.
        /// </summary>
        public static ObservableCollection<HistoryEntry> History { get; } = new();
        /// <summary>
        /// Matches a run of '#' anywhere in a string. ExecuteMacroCommands uses it to recognise
        /// pause segments.
        /// </summary>
        private Regex _pauseSegment = new(@"#+");
        public AutoResetEvent HistoryEvent = new(false);

        public bool TrueSync { get; set; } = false;
        public int SyncOffset { get; set; } = 0;

        /// <summary>
        /// Creates the port at once, so Port is set for the object's whole life. _radio is read
        /// from the model here and later consulted by SetBand for the currently selected VFO.
        /// </summary>
        public FTdx101D(Model model)
        {
            Port = new CatPort();
            Debug.Assert(App.Services != null, "App.Services != null");
            _model = model;
            _radio = _model.RadioModel;
        }

        public bool SendCmd
        {
            // Passes straight through to the port, so this property and Port.SendCmd always hold
            // the same value.
            get => Port.SendCmd;
            set => Port.SendCmd = value;
        }

        public char SynchMode { get; set; }
        public bool dumping { get; set; }
        public void AbortTX()
        {
            SetTX(false);
        }

        public void ClearHistory()
        {
            History.Clear();
        }

        public void ClearMainClarifier()
        {
            // Uses the same layout as SetClarifierOffset output, but with a fixed minus sign and a
            // zero offset.
            SendCommand("CF001-0000;", true);
        }

        public void ClearSubClarifier()
        {
            SendCommand("CF101-0000;", true);
        }

        internal void ClosePorts()
        {
            // Stops the port timer before the ports close. Both calls are skipped if Port is null.
            Port?.StopTimer();
            Port?.ClosePorts();
        }

        public void DNFMainOn(bool isOn)
        {
            SendCommand("BC0" + (isOn ? "1" : "0") + ";");
        }

        public void DNFSubOn(bool isOn)
        {
            SendCommand("BC1" + (isOn ? "1" : "0") + ";");
        }

        internal void EnableExternalMonitor(bool v)
        {
            var bit = v ? "1" : "0";
            // Writes the chosen bit as a menu value, then sends the fixed EX0403021 string, which
            // RefreshMenuParameters also sends.
            SendCommand("EX040301" + bit + ";");
            SendCommand("EX0403021;");
        }

        internal void ExecuteCommand(string text, bool processResult, int delay = 0)
        {
            SendCommand(text, processResult, delay);
        }

        internal void GetInitialValues()
        {
            // Forces SendCmd on for this whole query burst; the caller's value is put back on the
            // last line.
            var tempSendCmd = SendCmd;
            SendCmd = true;
            // Plain queries go through SendCommand with processResult set. The EX menu reads below
            // go through SendCommandPause instead, which puts a 100 delay around each one.
            SendCommand("ID;", true);
            SendCommand("AG0;", true);
            SendCommand("AG1;", true);
            SendCommand("RG0;", true);
            SendCommand("RG1;", true);
            SendCommand("FA;", true);
            SendCommand("FB;", true);
            SendCommand("FR;", true);
            SendCommand("FT;", true);
            SendCommand("SS04;", true);
            SendCommand("SS14;", true);
            SendCommand("AO;", true);
            SendCommand("MG;", true);
            SendCommand("PL;", true);
            SendCommand("PR0;", true);
            SendCommand("PR1;", true);
            SendCommand("MD0;", true);
            SendCommand("MD1;", true);
            SendCommand("VS;", true);
            SendCommand("KP;", true);
            SendCommand("PC;", true);
            SendCommand("RL0;", true);
            SendCommand("RL1;", true);
            SendCommand("NR0;", true);
            SendCommand("NR1;", true);
            SendCommand("NB0;", true);
            SendCommand("NB1;", true);
            SendCommand("NL0;", true);
            SendCommand("CO00;", true);
            SendCommand("CO10;", true);
            SendCommand("CO01;", true);
            SendCommand("CO11;", true);
            SendCommand("CO02;", true);
            SendCommand("CO12;", true);
            SendCommand("CO03;", true);
            SendCommand("CO13;", true);
            SendCommand("CN00;", true);
            SendCommand("CN10;", true);
            SendCommand("CT0;", true);
            SendCommand("CT1;", true);

            SendCommandPause("EX030203;", true);
            SendCommandPause("EX030202;", true);
            SendCommandPause("EX030102;", true);
            SendCommandPause("EX030103;", true);
            SendCommandPause("EX040105;", true);
            SendCommandPause("EX030201;", true);
            SendCommandPause("EX010111;", true);
            SendCommandPause("EX010112;", true);
            SendCommandPause("EX030405;", true);
            
            //rx- and tx- filters
            SendCommandPause("EX010111;", true);
            SendCommandPause("EX010211;", true);
            SendCommandPause("EX010310;", true);
            SendCommandPause("EX010413;", true);
            SendCommandPause("EX010112;", true);
            SendCommandPause("EX010213;", true);
            SendCommandPause("EX010312;", true);
            SendCommandPause("EX010414;", true);
            
            // The only entry in the burst sent with processResult false.
            SendCommandPause("EX0403021;", false);
            SendCommand("SH0;", true);
            SendCommand("SH1;", true);
            SendCommand("IS0;", true);
            SendCommand("SS06;", true);
            SendCommand("IS1;", true);
            SendCommand("AC;", true);
            SendCommand("KP;", true);
            SendCommand("FT;", true);
            SendCommand("IF;", true);
            SendCommand("BP00;", true);
            SendCommand("BP01;", true);
            SendCommand("BP10;", true);
            SendCommand("BP11;", true);
            SendCommand("GT0;", true);
            SendCommand("GT1;", true);
            SendCommand("AN0;", true);
            SendCommand("AN1;", true);
            SendCommand("PA0;", true);
            SendCommand("PA1;", true);
            SendCommand("RF0;", true);
            SendCommand("RF1;", true);
            SendCommand("ID;", true);
            SendCommand("CS;", true);
            SendCommand("ML0;", true);
            SendCommand("ML1;", true);
            SendCommand("BI;", true);
            SendCommand("MS;", true);
            SendCommand("KS;", true);
            SendCommand("SS05;", true);
            SendCommand("SS15;", true);
            SendCommand("SS06;", true);
            SendCommand("SS16;", true);
            SendCommand("VT0;", true);
            SendCommand("VX;", true);
            SendCommand("VG;", true);
            SendCommand("AV;", true);
            SendCommand("CF000;", true);
            SendCommand("CF100;", true);
            SendCommand("CF001;", true);
            SendCommand("CF101;", true);
            SendCommand("BC0;", true);
            SendCommand("BC1;", true);
            SendCommand("KR;", true);
            
            
            SendCommand("RA0;", true);
            SendCommand("RA1;", true);
            SendCommand("SY;", true);
            SendCommand("FD000;", true);
            SendCommandPause("VD;", true);
            SendCommandPause("DT0;", true);
            // Restores the SendCmd value saved at the start.
            SendCmd = tempSendCmd;
        }

        internal void GetMainFrequency()
        {
            SendCommand("FA;", true);
        }

        internal void GetMainMode()
        {
            SendCommand("MD0;", true);
        }

        internal void GetSubFrequency()
        {
            SendCommand("FB;", true);
        }

        internal void GetSubMode()
        {
            SendCommand("MD1;", true);
        }

        private void HistoryTimerMainOnElapsed(object sender, ElapsedEventArgs e)
        {
        }

        private void HistoryTimerSubOnElapsed(object sender, ElapsedEventArgs e)
        {
        }

        internal void InternalTune()
        {
            SendCommand("AC002;", true);
        }

        public void MonitorOnOff(bool b)
        {
            char state = b ? '1' : '0';
            SendCommand("ML000" + state + ";", true);
        }

        internal void NoiseBlankerMainOn(bool isOn)
        {
            SendCommand("NB0" + (isOn ? "1" : "0") + ";", true);
        }

        internal void NoiseBlankerSubOn(bool isOn)
        {
            SendCommand("NB1" + (isOn ? "1" : "0") + ";", true);
        }

        internal void NoiseReductionMainOn(bool isOn)
        {
            SendCommand("NR0" + (isOn ? "1" : "0") + ";", true);
        }

        internal void NoiseReductionSubOn(bool isOn)
        {
            SendCommand("NR1" + (isOn ? "1" : "0") + ";", true);
        }

        public void OpenPorts()
        {
            Port?.OpenPortsAsync();
        }

        public void PlayCWMemory(int s)
        {
            // Memory 10 is sent as the letter A, so 10 gives KYA; and 3 gives KY3;.
            var num = s == 10 ? "A" : $"{s}";
            SendCommand("KY" + num + ";", true);
        }

        public void PlayDVMemory(int s)
        {
            // s is inserted without padding: 3 gives PB03; and 10 gives PB010;.
            SendCommand($"PB0{s};", true);
        }

        internal void PowerOn(bool isOn = true)
        {
            if (isOn)
            {
                // Sends PS1 twice, with delays of 1100 and then 1000, and only then enables AI1.
                // Each delay is passed to the port along with its command.
                SendCommand("PS1;", false, 1100);
                SendCommand("PS1;", false, 1000);
                SendCommand("AI1;", false);
            }
            else
            {
                SendCommand("PS0;", false);
            }
        }

        public void RecordMemory(string s)
        {
            SendCommand("LM0" + s + ";", true);
        }

        public void RefreshMenuParameters()
        {
            // Reads the same EX menu entries as GetInitialValues, in a different order, each
            // through SendCommandPause. Unlike GetInitialValues, it does not force SendCmd on.
            SendCommandPause("EX030203;", true);
            SendCommandPause("EX030202;", true);
            SendCommandPause("EX030102;", true);
            SendCommandPause("EX030103;", true);
            SendCommandPause("EX040105;", true);
            SendCommandPause("EX030201;", true);
            SendCommandPause("EX010111;", true);
            SendCommandPause("EX010112;", true);
            SendCommandPause("EX010211;", true);
            SendCommandPause("EX010213;", true);
            SendCommandPause("EX010310;", true);
            SendCommandPause("EX010312;", true);
            SendCommandPause("EX010413;", true);
            SendCommandPause("EX010414;", true);
            SendCommandPause("EX030405;", true);
            SendCommandPause("EX0403021;", false);
        }

        internal SDRSerialPort SDRPort()
        {
            Debug.Assert(Port != null, "Port != null");
            return Port.Rsp1APort;
        }

        internal void SelectAmp(Side side, char t)
        {
            // (int)side writes the enum's numeric value into the string, the same convention used
            // by SelectVFO, SetBand and SetCTCSS.
            SendCommand($"PA{(int)side}{t};", true);
        }

        internal void SelectAntenna(char side, char t)
        {
            SendCommand($"AN{side}{t};", true);
        }

        internal void SelectAntennaSub(string t)
        {
            SendCommand("AN1" + t + ";", true);
        }

        public void SelectAttenuator(string side, char selection)
        {
            SendCommand($"RA{side}{selection};", true);
        }

        internal void SelectVFO(Side v)
        {
            SendCommand("VS" + ((int)v).ToString() + ";", false);
        }

        public void SendCommand(string cmd = null, bool processResult = false, int delay = 0)
        {
            // While the model is initializing, the command is logged as skipped and dropped, not
            // queued. Most setters in this class pass through here.
            if (!Model.IsInitializing)
            {
                MyLogger.Log().Debug("SendCommand: " + cmd);
                // cmd may be null with only a delay, as sent by SendCommandPause and by the pause
                // segments of ExecuteMacroCommands.
                Port.SendCommand(cmd, processResult, delay);
                MyLogger.Log().Debug("SentCommand: "+cmd);
            }
            else
            {
                MyLogger.Log().Debug("SendCommand: " + cmd + " (skipping)");
            }
        }

        

        public void SendCommandPause(string cmd, bool processResult)
        {
            // Checks the flag itself because its second call goes straight to the port and skips
            // the check in SendCommand.
            if (!Model.IsInitializing)
            {
                // A null command with a 100 delay goes first, then the real command with another
                // 100 delay.
                SendCommand(null, false, 100);
                Port.SendCommand(cmd, processResult, 100);
            }
        }

        public void SetAGCMain(char agcMainValue)
        {
            SendCommand($"GT0{agcMainValue};", true);
        }

        public void SetAGCSub(char agcSubValue)
        {
            SendCommand($"GT1{agcSubValue};", true);
        }

        internal void SetAMCLevel(double newV)
        {
            // The 000 pattern rounds to a whole number and pads to three digits, so 12.6 gives
            // AO013;.
            var amcLevel = $"AO{newV:000};";
            SendCommand(amcLevel, false);
        }

        public void SetAnt3Function(string selection)
        {
            SendCommandPause("EX030103" + selection + ";", true);
            SendCommandPause("EX030103;", true);
        }

        public void SetAntiVox(double newAv)
        {
            var v = $"AV{newAv:000};";
            SendCommand(v, true);
        }

        public void SetApfMain(bool b)
        {
            var v = (b ? '1' : '0');
            SendCommand("CO02000" + v + ";", true);
        }

        public void SetApfSub(bool b)
        {
            var v = (b ? '1' : '0');
            SendCommand("CO12000" + v + ";", true);
        }

        public void SetAPFWidth(int width)
        {
            // The 0 pattern adds no padding, so 5 gives EX0302015; and 12 gives EX03020112;.
            var i = $"{width:0}";
            SendCommand("EX030201" + i + ";", true);
        }

        internal void SetAutoInformation(bool on)
        {
            if (on)
            {
                SendCommand("AI1;", true);
            }
            else
            {
                SendCommand("AI0;", true);
            }
        }

        internal void SetBand(Side side, string s)
        {
            // A null band sends nothing.
            if (s == null) return;
            var selectedVfo = _radio.VFOSelected;
            // The selected VFO is read before anything is sent. If it differs from the target
            // side, that side is selected, the band is sent, and the earlier selection is
            // restored. All three steps go through SendCommandPause in that order.
            if (selectedVfo != (int)side) SendCommandPause($"VS{(int)side};",false);
            SendCommandPause("BS" + s + ";",false);
            if (selectedVfo != (int)side) SendCommandPause($"VS{selectedVfo};",false);
        }

        public void SetBreakIn(bool? cbIsChecked)
        {
            // Null counts as unchecked and sends BI0;.
            var ds = (cbIsChecked is true) ? '1' : '0';
            SendCommand($"BI{ds};", true);
        }

        public void SetClarifier(char side, bool rx, bool tx)
        {
            // Side '0' with rx on and tx off gives CF00010000;.
            var ds = $"CF{side}00{(rx ? '1' : '0')}{(tx ? '1' : '0')}000;";
            SendCommand(ds, true);
        }

        public void SetClarifierOffset(char side, double sliderValue)
        {
            // The sign is chosen separately and the absolute value is padded to four digits, so
            // side '0' with -250 gives CF001-0250;. Zero takes the '+' sign.
            var v = $"CF{side}01{(sliderValue < 0 ? '-' : '+')}{Math.Abs(sliderValue):0000};";
            SendCommand(v);
        }

        internal void SetContourDepth(double newV)
        {
            // Two-section pattern: 5 gives +05, -3 gives -03, and 0 uses the first section and
            // gives +00.
            var i = $"{newV:+00;-00}";
            SendCommand("EX030202" + i + ";", true);
        }

        internal void SetContourMainFreq(double newV)
        {
            SendCommand($"CO01{newV:0000};");
        }

        /// <summary>
        /// isOn picks the four-digit field, so side 0 switched on gives CO000001;.
        /// </summary>
        internal void SetContourOn(int side, bool isOn) => SendCommand($"CO{side}0{(isOn ? "0001" : "0000")};", true);

        internal void SetContourSubFreq(double newV)
        {
            SendCommand($"CO11{newV:0000};");
        }

        internal void SetContourWidth(double newV)
        {
            SendCommand($"EX030203{newV:00};", true);
        }

        public void SetCWSpot(bool b) => SendCommand($"CS{(b ? 1 : 0):0};", true);

        public void SetHeadphoneMix(int mix)
        {
            SendCommand($"EX030102{mix:0};");
        }

        public void SetHistoryTimeout(int timeout)
        {
            // Stores the seconds, then restarts both shared timers with the interval in
            // milliseconds. System.Timers.Timer rejects an interval of zero or less, so timeout
            // must be positive. Timers that were stopped are started here as well.
            HistoryDelay = timeout;
            _historyTimerMain.Stop();
            _historyTimerSub.Stop();
            _historyTimerMain.Interval = timeout * 1000;
            _historyTimerSub.Interval = timeout * 1000;
            _historyTimerMain.Start();
            _historyTimerSub.Start();
        }

        internal void SetInternalTuner(bool state)
        {
            SendCommand("AC00" + (state ? "1" : "0") + ";", true);
        }

        public void SetKeyerOn(bool? state)
        {
            // Null counts as off and sends KR0;.
            var v = (state is true) ? "1" : "0";
            SendCommand("KR" + v + ";");
        }

        public void SetKeyerSpeed(double newV)
        {
            var s = $"KS{newV:000};";
            SendCommand(s, true);
        }

        public void SetMainAPFFrequency(int i)
        {
            // Pads i to two digits, so 5 gives CO030005;.
            SendCommand($"CO0300{i:00};", true);
        }

        internal void SetMainNoiseReduction(double newV)
        {
            // Rounds and pads to two digits, so 7 gives RL007;.
            var s = $"RL0{newV:00};";
            SendCommand(s, false);
        }

        internal void SetMainRFGain(double newV)
        {
            var v = $"{newV:000}";
            var sq = "RG0" + v + ";";
            SendCommand(sq, false);
        }

        internal void SetMainShift(double newV)
        {
            // The sign is taken first and the magnitude is truncated toward zero, so -120.7 gives
            // IS00-0120;.
            char side = newV < 0 ? '-' : '+';
            var v = (int)Math.Abs(newV);
            SendCommand($"IS00{side}{v:0000};", true);
        }

        internal void SetMainVolume(double newV)
        {
            var v = $"{newV:000}";
            var sq = "AG0" + v + ";";
            SendCommand(sq, false);
        }

        internal void SetMainWidth(double newV)
        {
            // Rounds and pads to two digits, so 8 gives SH0008;.
            SendCommand($"SH00{newV:00};", true);
        }

        public void SetMeters(char lm, char rm)
        {
            SendCommand($"MS{lm}{rm};", true);
        }

        public void SetMicEqualizer(bool isOn)
        {
            SendCommand(isOn ? "PR11;" : "PR10;", false);
        }

        internal void SetMicGain(double newV)
        {
            var s = $"MG{newV:000};";
            SendCommand(s, false);
        }

        internal void SetModeMain(char s)
        {
            SendCommand("MD0" + s + ";");
        }

        internal void SetModeMain(string mode, bool processResult)
        {
            SendCommandPause("MD0" + mode + ";", processResult);
        }

        internal void SetModeSub(char s)
        {
            SendCommand("MD1" + s + ";");
        }

        internal void SetModeSub(string mode, bool processResult)
        {
            SendCommandPause("MD1" + mode + ";", processResult);
        }

        public void SetMonitorLevel(double value)
        {
            SendCommand($"ML1{value:000};", true);
        }

        internal void SetMox(bool v)
        {
            SendCommand("MX" + (v ? "1" : "0") + ";", true);
        }

        internal void SetNBLevel(double newV)
        {
            var s = $"NL0{newV:000};";
            SendCommand(s, true);
        }

        public void SetNotchFrequency(char side, double value)
        {
            // value is divided by 10 before the three-digit format, so side '0' with 1500 gives
            // BP01150;.
            SendCommand($"BP{side}1{value / 10:000};", false);
        }

        public void SetNotchOn(char side, bool state)
        {
            var d1 = state ? "001" : "000";
            SendCommand($"BP{side}0{d1};", true);
        }

        public void SetPitch(double pitch)
        {
            SendCommand($"KP{pitch:00};", false);
        }

        internal void SetPowerOutput(int power)
        {
            // Pads to three digits, so 50 gives PC050;.
            var p1 = $"{power:000}";
            var cmd = "PC" + p1 + ";";
            SendCommand(cmd, false);
        }

        internal void SetPowerOutput(int power, bool processResult)
        {
            var p1 = $"{power:000}";
            var cmd = "PC" + p1 + ";";
            SendCommand(cmd, processResult);
        }

        internal void SetProcessorLevel(double newV)
        {
            var s = $"{newV:000}";
            var cmd = "PL" + s + ";";
            SendCommand(cmd, false);
        }

        internal void SetReceive(bool mainOn, bool subOn)
        {
            // Each flag maps to '0' when true and '1' when false, so main on with sub off gives
            // FR01;.
            var cmd = (mainOn ? "FR0" : "FR1") + (subOn ? "0" : "1") + ";";
            SendCommand(cmd, false);
        }

        public void SetRoofingFilter(Side side, char roofingValue)
        {
            try
            {
                // Maps the characters '6' through 'A' to '1' through '5', in that order.
                var c = roofingValue switch
                {
                    '6' => '1',
                    '7' => '2',
                    '8' => '3',
                    '9' => '4',
                    'A' => '5',
                    _ => throw new ArgumentOutOfRangeException(nameof(roofingValue), roofingValue, "unexpected roofing filter value.")
                };
                SendCommand($"RF{(int)side}{c};", true);
            }
            catch (ArgumentOutOfRangeException)
            {
                MyLogger.Log().Info($"Unexpected main roofing filter selection {roofingValue}.");
            }
        }

        internal void SetSpeechProcessor(bool isOn)
        {
            SendCommand(isOn ? "PR01;" : "PR00;", false);
        }

        public void SetSSBModSource(string tag)
        {
            SendCommand("EX010111"+tag+";", true);
        }

        internal void SetSSLevelMain(double level)
        {
            var s = "{0:+00.0;-00.0}";
            // Invariant culture keeps the decimal point as '.', so -3.5 gives SS04-03.5; and 2
            // gives SS04+02.0;.
            var l = string.Format(System.Globalization.CultureInfo.InvariantCulture, s, level);
            var sq = "SS04" + l + ";";
            SendCommand(sq, false);
        }

        internal void SetSsLevelSub(double level)
        {
            var s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:+00.0;-00.0}", level);
            var sq = "SS14" + s + ";";
            SendCommand(sq, false);
        }

        public void SetSubAPFFrequency(int i)
        {
            SendCommand($"CO1300{i:00};", true);
        }

        internal void SetSubNoiseReduction(double newV)
        {
            var i = $"{newV:00}";
            var s = "RL1" + i + ";";
            SendCommand(s, true);
        }

        internal void SetSubRFGain(double newV)
        {
            var v = $"{newV:000}";
            var sq = "RG1" + v + ";";
            SendCommand(sq, false);
        }

        internal void SetSubShift(double newV)
        {
            char side = newV < 0 ? '-' : '+';
            var v = (int)Math.Abs(newV);
            SendCommand($"IS10{side}{v:0000};", true);
        }

        internal void SetSubVolume(double newV)
        {
            var v = $"{newV:000}";
            var sq = "AG1" + v + ";";
            SendCommand(sq, false);
        }

        internal void SetSubWidth(double newV)
        {
            SendCommand($"SH10{newV:00};", false);
        }

        public void SetSynch(char mode)
        {
            // The mode is stored before sending, so SynchMode reflects the request even when the
            // send is skipped during initialization.
            SynchMode = mode;
            SendCommand($"SY{mode};", true);
        }

        internal void SetTX(bool v)
        {
            // Sent with a 100 delay, unlike most setters; AbortTX uses the same path with false.
            SendCommand(v ? "TX1;" : "TX0;", true, 100);
        }

        internal void SetTXSide(Side v)
        {
            // Main sends FT2;, and every other side sends FT3;.
            SendCommand(v == Side.Main ? "FT2;" : "FT3;", false);
        }

        public void SetVCTState(int i, bool? state)
        {
            // Null sends nothing, so the state is left as it was. For example, i 1 with true gives
            // VT11+0;.
            if (state != null) SendCommand($"VT{i}{(state.Value ? 1 : 0)}+0;", true);
        }

        internal void SetVFOA(int frequency, bool processResult = false)
        {
            // Pads to nine digits, so 7074000 gives FA007074000;.
            var s = $"FA{frequency:000000000};";
            SendCommand(s, processResult);
        }

        internal void SetVFOB(int frequency, bool processResult = false)
        {
            var s = $"FB{frequency:000000000};";
            SendCommand(s, processResult);
        }

        public void SetVOX(bool? state)
        {
            if (state != null) SendCommand($"VX{(state.Value ? '1' : '0')};", true);
        }

        public void SetVoxDelay(double value)
        {
            SendCommand($"VD{value:00};", true);
        }

        public void SetVoxGain(double newVg)
        {
            var s = $"VG{newVg:000};";
            SendCommand(s, true);
        }

        public void SetVoxSource(string selection)
        {
            SendCommandPause("EX030405" + selection + ";", true);
        }

        public void StartHistory()
        {
            _historyTimerMain.Start();
            _historyTimerSub.Start();
        }

        public void StopHistory()
        {
            _historyTimerMain.Stop();
            _historyTimerSub.Stop();
        }

        internal void SwapVFOs()
        {
            SendCommand("SV;", true);
        }

        public void TuneVCT(int i, bool? state, bool direction)
        {
            // Null sends nothing. For example, i 0 with state true and direction false gives
            // VT01-1;.
            if (state != null)
                SendCommand($"VT{i}{(state.Value ? '1' : '0')}{(direction ? '+' : '-')}1;", true);
        }

        public void TuneVCTCentral(int i)
        {
            SendCommand($"VT{i}2+0;", true);
        }

        internal void ZinMain()
        {
            SendCommand("ZI0;", true);
        }

        public void SelectMeters(int lmSetting, int rmSetting)
        {
            SendCommand($"MS{lmSetting}{rmSetting};", true);
        }

        public void SetActiveVFO(int newf, bool b)
        {
            Debug.Assert(App.Services != null, "App.Services != null");
            // Chooses by the singleton Model.Instance's SelectedSide, not the _model field. Main
            // goes to SetVFOA, and any other side to SetVFOB.
            var model = Model.Instance;
            Debug.Assert(model != null, "Model.Instance != null");
            if (model.SelectedSide == Side.Main)
            {
                SetVFOA(newf, b);
            }
            else
            {
                SetVFOB(newf, b);
            }
        }

        public void SetSpan(Side side, int span)
        {
            // Goes through Model.Radio instead of this instance and sends nothing when Model.Radio
            // is null. span is inserted unpadded, followed by four zeros.
            Model.Radio?.ExecuteCommand($"SS{(int)side}5{span}0000;", true);
        }

        internal void SetCTCSS(Side side, string s)
        {
            SendCommand($"CT{(int)side}{s};", true);
        }

        internal void SetCTCSSTone(Side side, string s)
        {
            // Text that does not parse sends nothing; "88" becomes the three-digit field 088.
            bool success = int.TryParse(s, out int sval);
            if (success)
            {
                SendCommand($"CN{(int)side}0{sval:000};", true);
            }
        }

        public void DumpSettings()
        {
            // Sets the dumping flag and resets UtilitiesMethods.indx to 1 before any query is
            // sent.
            dumping = true;
            UtilitiesMethods.indx = 1;
            
            // Replaces any existing Model.Workbook and Model.Worksheet with a new workbook holding
            // one sheet.
            Model.Workbook = new XLWorkbook();
            Model.Worksheet = Model.Workbook.Worksheets.Add("Sample Sheet");
            // The outer two loops run once each, so only EX010101; through EX010114; are sent.
            for (var i = 1; i <= 1; i++) //set inner menu
            {
                for (var j = 1; j <= 1; j++) //set mode
                {
                    for (var k = 1; k <= 14; k++) //set menu nr
                    {
                        SendCommand($"EX{i:00}{j:00}{k:00};", true);
                    }
                }
            }
        }

        public void ExecuteMacroCommands(string macroText, bool b)
        {
            // Splitting on ';' leaves an empty last piece when the text ends in ';'; such pieces
            // are skipped below.
            string[] values = macroText.Split(';');

            foreach (var s in values)
            {
                System.Diagnostics.Debug.WriteLine(s);
                switch (s)
                {
                    case var _ when s == string.Empty:
                        continue;
                    // Any piece containing a '#' counts as a pause, and its whole length sets the
                    // delay.
                    case var _ when _pauseSegment.IsMatch(s):
                        {
                            // 50 per character, so "FA014074000;##;MD02;" sends FA014074000;, then
                            // pauses 100, then sends MD02;.
                            var delay = 50 * s.Length;
                            SendCommand(null, false, delay);
                            break;
                        }
                    default:
                        // Split removed the separator, so it is added back before sending.
                        SendCommand(s+';', true);
                        break;
                }
            }
        }

        public void SetNBState(char c, bool newValue) => SendCommand($"NB{c}{(newValue ? 1 : 0)};", true);

        public void SetSSMode(Side side, char newValue)
        {
            // For example, a side whose value is 0 with '2' gives SS0620000;.
            SendCommand($"SS{(int)side}6{newValue}0000;");
        }

        public void SetSplit(char newValue)
        {
        }
    }
}
