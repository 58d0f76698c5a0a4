/*
 * Holds the transceiver state for the main and sub receivers as observable properties and pushes
 * user changes to the radio through Model.Radio. The constructor subscribes one pipeline per
 * setting: each watches a property, waits for the configured throttle interval with no further
 * change, drops a value equal to the last one sent, then calls the matching radio setter. Incoming
 * autoinformation messages come in through AiMessageReceived, which clears Radio.SendCmd while
 * AutoinformationProcessor handles the message and restores it afterwards. TogglePower opens the
 * ports and powers the radio before enabling the frequency pipelines, and Closing shuts everything
 * down and ends the process. Model.Config must be set before a RadioModel is constructed, because
 * the constructor reads the throttle interval from it.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using Avalonia.Threading;
using AvaloniapelraRo.Utilities;
using AvaloniapelraRo.ViewModels;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Swan.Threading;

namespace AvaloniapelraRo.Models;

public partial class RadioModel : ReactiveUI.ReactiveObject
{
    /// <summary>
    /// Instance used only for band calculation; every other radio access goes through the static
    /// Model.Radio and Model.Config.
    /// </summary>
    private readonly Model _model;


    /// <summary>
    /// The [Reactive] attribute makes the ReactiveUI source generator emit a notifying public
    /// property for each field, named in PascalCase (here AntiVoxLevel). The constructor's
    /// pipelines subscribe to those generated properties, so code must assign the property, not the
    /// field, for a change to reach the radio.
    /// </summary>
    [Reactive] private int _antiVoxLevel;

    [Reactive] private bool _cwSpot;

    [Reactive] private int _headphoneMix;

    [Reactive] private int _mainNotchF;

    [Reactive] private bool _mainNotchState;

    [Reactive] private int _mainShift;

    /// <summary>
    /// Sent as a char to SetSplit once changes stop for the throttle interval.
    /// </summary>
    [Reactive] private char _split;

    /// <summary>
    /// Must be one of the values in Model._span: the pipeline sends its index in that array, and a
    /// value not in the array gives index -1.
    /// </summary>
    [Reactive] private int _sSSpanMain;

    [Reactive] private int _sSSpanSub;

    /// <summary>
    /// Left edge of the main scope display in Hz, used with SSSpanMain by TuneFrom to turn a click
    /// position into a frequency.
    /// </summary>
    [Reactive] private int _sSStartFrequencyMain;

    [Reactive] private char _syncMode;

    [Reactive] private int _temperature;

    [Reactive] private int _voxDelay;

    [Reactive] private int _voxGain;

    [Reactive] private bool _voxState;

    [Reactive] private int aFGainMain;

    [Reactive] private int aFGainSub;

    [Reactive] private char aGCMain;

    [Reactive] private char aGCSub;

    [Reactive] private int amcOutputLevel;

    [Reactive] private bool aPFMain;

    [Reactive] private int aPFrequencyMain;

    [Reactive] private int aPFrequencySub;

    [Reactive] private bool aPFSub;

    [Reactive] private int aPFWidth;

    [Reactive] private bool atuStatus;

    [Reactive] private bool breakIn;

    [Reactive] private int contourLevel;

    [Reactive] private bool contourMain;

    [Reactive] private int contourMainFreq;

    [Reactive] private bool contourSub;

    [Reactive] private int contourSubFreq;

    [Reactive] private int contourWidth;

    [Reactive] private bool dnfMain;

    [Reactive] private bool dnfSub;

    [Reactive] private bool dnrMain;

    [Reactive] private bool dnrSub;

    /// <summary>
    /// Generated FrequencyMain feeds four pipelines: the VFO-A setter (only while powered on), the
    /// 5-second history log and the 2-second band recalculation.
    /// </summary>
    [Reactive] public int frequencyMain;

    [Reactive] public int frequencySub;

    [Reactive] private int iD;

    [Reactive] private int keyerPitch;

    [Reactive] private int keyerSpeed;

    [Reactive] private bool keyerState;

    /// <summary>
    /// Meter selection number; the meter pipelines send it as the character '0' plus this value
    /// together with the right meter.
    /// </summary>
    [Reactive] public int leftMeter;

    [Reactive] private char mainAmpNo;

    [Reactive] public char mainAntNo;

    [Reactive] private char mainAttNo;

    /// <summary>
    /// Changes after Model.AllInitialized is true are only written to the console; nothing is sent
    /// to the radio.
    /// </summary>
    [Reactive] private BandLimits mainBand;

    [Reactive] private string mainBpDesc;

    [Reactive] private int mainClarifierFrequency;

    [Reactive] private bool mainRXClarifier;

    [Reactive] private char mainShiftDirection;

    [Reactive] private bool mainTXClarifier;

    [Reactive] private int mainWidth;

    [Reactive] private int maxPower;

    [Reactive] private int mem;

    [Reactive] private bool micEqualizerState;

    [Reactive] private int micGain;

    [Reactive] private char modeMain;

    [Reactive] private char modeSub;

    [Reactive] private int monitorLevel;

    [Reactive] private bool monitorState;

    [Reactive] private bool nbMainState;

    [Reactive] private bool nbSubState;

    [Reactive] private int noiseBlankerLevel;

    [Reactive] private int noiseReductionMain;

    [Reactive] private int noiseReductionSub;

    [Reactive] private int powerOutput;

    [Reactive] private int rFGainMain;

    [Reactive] private int rFGainSub;

    [Reactive] public int rightMeter;

    [Reactive] private char roofingMain;

    [Reactive] private char roofingSub;

    [Reactive] private bool rxMain;

    [Reactive] private bool rxSub;

    [Reactive] public int sMeterMain;

    [Reactive] public int sMeterSub;

    [Reactive] private int speechProcLevel;

    [Reactive] private bool speechProcState;

    /// <summary>
    /// Sent halved, so the control can step in half units: 7 becomes 3.5.
    /// </summary>
    [Reactive] private int sSLevelMain;

    [Reactive] private int sSLevelSub;

    [Reactive] private char sSModeMain;

    [Reactive] private char sSModeSub;

    [Reactive] private char subAmpNo;

    [Reactive] public char subAntNo;

    [Reactive] private char subAttNo;

    [Reactive] private BandLimits subBand;

    /// <summary>
    /// No pipeline in this class forwards the description strings to the radio.
    /// </summary>
    [Reactive] private string subBpDesc;

    [Reactive] private int subClarifierFrequency;

    [Reactive] private int subNotchF;

    [Reactive] private bool subNotchState;

    [Reactive] private bool subRXClarifier;

    [Reactive] private int subShift;

    [Reactive] private bool subTXClarifier;

    [Reactive] private int subWidth;

    [Reactive] private Side txSide;

    /// <summary>
    /// No pipeline in this class sends TXState; transmit is switched through SetTx.
    /// </summary>
    [Reactive] private int tXState;

    /// <summary>
    /// Cast straight to Side when sent, so only values that name a Side member make sense here.
    /// </summary>
    [Reactive] private int vFOSelected;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _ant3Function;

    /// <summary>
    /// Hand-written equivalent of a generated property: the setter returns early on an equal value,
    /// so PropertyChanged fires only on a real change and WhenAnyValue subscribers see no repeat.
    /// The value goes to the radio as its decimal string, so 2 is sent as "2".
    /// </summary>
    public int Ant3Function
    {
        get => _ant3Function;
        set
        {
            if (_ant3Function == value) return;
            _ant3Function = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _autoInformation;

    /// <summary>
    /// RadioModel itself subscribes to none of AutoInformation, AutoNotch, Busy, CTCSSState,
    /// CwPitch, VCT, TFTLevel, TuneSource or Variant, so setting them here only raises
    /// PropertyChanged.
    /// </summary>
    public bool AutoInformation
    {
        get => _autoInformation;
        set
        {
            if (_autoInformation == value) return;
            _autoInformation = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _autoNotchMain;

    public bool AutoNotchMain
    {
        get => _autoNotchMain;
        set
        {
            if (_autoNotchMain == value) return;
            _autoNotchMain = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _autoNotchSub;

    public bool AutoNotchSub
    {
        get => _autoNotchSub;
        set
        {
            if (_autoNotchSub == value) return;
            _autoNotchSub = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _busyMain;

    public bool BusyMain
    {
        get => _busyMain;
        set
        {
            if (_busyMain == value) return;
            _busyMain = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _busySub;

    public bool BusySub
    {
        get => _busySub;
        set
        {
            if (_busySub == value) return;
            _busySub = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char _ctcssState;

    public char CTCSSState
    {
        get => _ctcssState;
        set
        {
            if (_ctcssState == value) return;
            _ctcssState = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _cwPitch;

    public int CwPitch
    {
        get => _cwPitch;
        set
        {
            if (_cwPitch == value) return;
            _cwPitch = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isPoweredOn;

    /// <summary>
    /// This flag gates the outgoing frequency pipelines. TogglePower sets it to true after the
    /// radio has been switched on, and to false when it is switched off.
    /// </summary>
    public bool IsPoweredOn
    {
        // Only the FrequencyMain and FrequencySub pipelines check this flag; every other pipeline
        // sends regardless of power state.
        get => _isPoweredOn;
        set
        {
            if (_isPoweredOn == value) return;
            _isPoweredOn = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _mainVct;

    public int MainVCT
    {
        get => _mainVct;
        set
        {
            if (_mainVct == value) return;
            _mainVct = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _subVct;

    public int SubVCT
    {
        get => _subVct;
        set
        {
            if (_subVct == value) return;
            _subVct = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _tftLevel;

    public int TFTLevel
    {
        get => _tftLevel;
        set
        {
            if (_tftLevel == value) return;
            _tftLevel = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char _tuneSource;

    public char TuneSource
    {
        get => _tuneSource;
        set
        {
            if (_tuneSource == value) return;
            _tuneSource = value;
            this.RaisePropertyChanged();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char _variant;

    public char Variant
    {
        get => _variant;
        set
        {
            if (_variant == value) return;
            _variant = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Builds every outgoing pipeline at once; the subscriptions are never disposed, so they live
    /// as long as this object.
    /// </summary>
    public RadioModel(Model model)
    {
        _model = model;
        Debug.Assert(Model.Config != null, "Model.Config != null");
        // Shared quiet period for the control pipelines: with a configured Throttle of 200 a
        // slider drag sends only the value it rests on for 200 ms.
        var ms = TimeSpan.FromMilliseconds(Model.Config.ReactiveThrottle.Throttle);

        // Watch for changes to the VFO frequency

        // Observable.DistinctUntilChanged changes (ignore duplicated changes)
        // Model.Throttle to limit changes to once every X ms
        this.WhenAnyValue(x => x.FrequencyMain)
            .Where(_ => IsPoweredOn)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetVFOA(newValue); });

        // The Where runs before Throttle, so a change made while powered off is dropped even if
        // power comes on inside the quiet period. WhenAnyValue also emits the current value on
        // subscribe, and at construction IsPoweredOn is still false, so that first value is never
        // sent.
        this.WhenAnyValue(x => x.FrequencySub)
            .Where(_ => IsPoweredOn)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetVFOB(newValue); });

        // Watch for changes to the VFO frequency
        this.WhenAnyValue(x => x.FrequencyMain)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Throttle(TimeSpan.FromSeconds(5))
            .DistinctUntilChanged()
            .Subscribe(newValue => { 
                // Log the change
                var he = new HistoryEntry(FrequencyMain, ModeMain, DateTime.Now);
                // Builds the history entry from the properties at the moment the 5 seconds expire,
                // so only a frequency held for 5 seconds is logged, e.g. passing 7,010,000 on the
                // way to 7,020,000 leaves one entry. The add is posted to the Avalonia UI thread
                // whichever thread the throttle timer fires on.
                Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    HistoryWindowViewModel.Add(he);
                });
            });
        // Same history logging as the main receiver, using the sub frequency and mode.
        this.WhenAnyValue(x => x.FrequencySub)
            .Throttle(TimeSpan.FromSeconds(5))
            .DistinctUntilChanged()
            .Subscribe(newValue =>
            { 
                // Log the change
                var he = new HistoryEntry(FrequencySub, ModeSub, DateTime.Now);

                Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    HistoryWindowViewModel.Add(he);
                });
            });

        // Get the band limits for the VFO frequency
        this.WhenAnyValue(x => x.FrequencyMain)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Throttle(TimeSpan.FromSeconds(2))
            .DistinctUntilChanged()
            .Subscribe(newValue =>
            {
                // Run at the end of an update after 2 seconds of no changes
                _model.CalculateBands(Side.Main);
            });
        // Band limits are recalculated only after 2 seconds without a sub frequency change;
        // DistinctUntilChanged skips recalculation when the frequency settles back on the last
        // value used.
        this.WhenAnyValue(x => x.FrequencySub)
            .Throttle(TimeSpan.FromSeconds(2))
            .DistinctUntilChanged()
            .Subscribe(newValue =>
            {
                // Run at the end of an update after 2 seconds of no changes
                _model.CalculateBands(Side.Sub);
            });

        // Watch for changes to the VFO volume
        this.WhenAnyValue(x => x.AFGainMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMainVolume(newValue); });
        // Sent without checking power state; if Model.Radio is null the call is skipped.
        this.WhenAnyValue(x => x.AFGainSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSubVolume(newValue); });

        // No throttle or distinct filter: every change sends both meters together, the other one
        // taken from its current property. Left 2 and right 5 send '2' and '5', since 48 is the
        // code of '0'.
        this.WhenAnyValue(x => x.LeftMeter)
            .Subscribe(newValue => { Model.Radio?.SetMeters((char)(48 + LeftMeter), (char)(48 + RightMeter)); });

        this.WhenAnyValue(x => x.RightMeter)
            .Subscribe(newValue => { Model.Radio?.SetMeters((char)(48 + LeftMeter), (char)(48 + RightMeter)); });

        // Modes are single characters passed through unchanged to the radio.
        this.WhenAnyValue(x => x.ModeMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetModeMain(newValue); });
        this.WhenAnyValue(x => x.ModeSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetModeSub(newValue); });

        this.WhenAnyValue(x => x.MainWidth)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMainWidth(newValue); });
        this.WhenAnyValue(x => x.SubWidth)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSubWidth(newValue); });

        this.WhenAnyValue(x => x.MainShift)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMainShift(newValue); });
        this.WhenAnyValue(x => x.SubShift)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSubShift(newValue); });

        // The attenuator takes the receiver as the string "0" for main or "1" for sub; notch and
        // noise blanker calls use the chars '0' and '1', contour uses ints 0 and 1, and roofing,
        // amp and span use Side.
        this.WhenAnyValue(x => x.MainAttNo)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SelectAttenuator("0", newValue); });
        this.WhenAnyValue(x => x.SubAttNo)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SelectAttenuator("1", newValue); });

        // Boolean toggles use the same throttle, so rapid on-off-on clicks within the interval
        // send only the final state, and nothing if it equals the last state sent.
        this.WhenAnyValue(x => x.DnfMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.DNFMainOn(newValue); });
        this.WhenAnyValue(x => x.DnfSub)
            .Throttle(ms) 
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.DNFSubOn(newValue); });

        this.WhenAnyValue(x => x.BreakIn)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetBreakIn(newValue); });

        this.WhenAnyValue(x => x.MainNotchF)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetNotchFrequency('0', newValue); });
        this.WhenAnyValue(x => x.SubNotchF)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetNotchFrequency('1', newValue); });

        this.WhenAnyValue(x => x.MainNotchState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetNotchOn('0', newValue); });
        this.WhenAnyValue(x => x.SubNotchState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetNotchOn('1', newValue); });

        this.WhenAnyValue(x => x.DnrMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.NoiseReductionMainOn(newValue); });
        this.WhenAnyValue(x => x.DnrSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.NoiseReductionSubOn(newValue); });

        this.WhenAnyValue(x => x.NoiseReductionMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMainNoiseReduction(newValue); });
        this.WhenAnyValue(x => x.NoiseReductionSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSubNoiseReduction(newValue); });

        // Each receiver toggle sends both flags in one call, reading the other from its current
        // property, so main and sub stay consistent on the radio.
        this.WhenAnyValue(x => x.RxMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetReceive(RxMain, RxSub); });
        this.WhenAnyValue(x => x.RxSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetReceive(RxMain, RxSub); });

        this.WhenAnyValue(x => x.AGCMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetAGCMain(newValue); });
        this.WhenAnyValue(x => x.AGCSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetAGCSub(newValue); });

        
        // AllInitialized is read at the time of the change, so band changes made while the initial
        // values are loading are never reported.
        this.WhenAnyValue(x => x.MainBand)
            .Where(x => Model.AllInitialized.Value)
            .Throttle(ms)
                .DistinctUntilChanged()
            .Subscribe(newValue =>
            {
                Console.WriteLine("MainBand changed");
            });

        this.WhenAnyValue(x => x.SubBand)
            .Where(x=>Model.AllInitialized.Value)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue =>
            {
                Console.WriteLine("SubBand changed");
            });


        // The integer property is cast to Side just before the call.
        this.WhenAnyValue(x => x.VFOSelected)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SelectVFO((Side)newValue); });

        // Combining two properties yields a tuple, so DistinctUntilChanged compares both flags;
        // the call then reads the live properties rather than the tuple.
        this.WhenAnyValue(x => x.MainRXClarifier, x => x.MainTXClarifier)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetClarifier('0', MainRXClarifier, MainTXClarifier); });
        // The offset is read from the property when the throttle fires, which is the same value
        // the pipeline carried.
        this.WhenAnyValue(x => x.MainClarifierFrequency)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetClarifierOffset('0', MainClarifierFrequency); });
        this.WhenAnyValue(x => x.SubRXClarifier, x => x.SubTXClarifier)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetClarifier('1', SubRXClarifier, SubTXClarifier); });
        this.WhenAnyValue(x => x.SubClarifierFrequency)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetClarifierOffset('1', SubClarifierFrequency); });

        this.WhenAnyValue(x => x.APFMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetApfMain(newValue); });
        this.WhenAnyValue(x => x.APFSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetApfSub(newValue); });

        this.WhenAnyValue(x => x.APFrequencyMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMainAPFFrequency(newValue); });
        this.WhenAnyValue(x => x.APFrequencySub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSubAPFFrequency(newValue); });
        this.WhenAnyValue(x => x.APFWidth)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetAPFWidth(newValue); });

        // Contour on/off takes the receiver as an int, 0 for main and 1 for sub.
        this.WhenAnyValue(x => x.ContourMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetContourOn(0, newValue); });
        this.WhenAnyValue(x => x.ContourSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetContourOn(1, newValue); });

        // Contour depth and width are single settings shared by both receivers; only the contour
        // frequency is set per receiver.
        this.WhenAnyValue(x => x.ContourLevel)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetContourDepth(newValue); });

        this.WhenAnyValue(x => x.ContourMainFreq)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetContourMainFreq(newValue); });
        this.WhenAnyValue(x => x.ContourSubFreq)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetContourSubFreq(newValue); });

        this.WhenAnyValue(x => x.ContourWidth)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetContourWidth(newValue); });

        this.WhenAnyValue(x => x.MicGain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMicGain(newValue); });

        this.WhenAnyValue(x => x.NbMainState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetNBState('0', newValue); });

        this.WhenAnyValue(x => x.NbSubState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetNBState('1', newValue); });

        this.WhenAnyValue(x => x.NoiseBlankerLevel)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetNBLevel(newValue); });

        // Antenna numbers are chars sent with the receiver as '0' or '1'.
        this.WhenAnyValue(x => x.MainAntNo)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SelectAntenna('0', newValue); });
        this.WhenAnyValue(x => x.SubAntNo)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SelectAntenna('1', newValue); });

        this.WhenAnyValue(x => x.RoofingMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetRoofingFilter(Side.Main, newValue); });
        this.WhenAnyValue(x => x.RoofingSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetRoofingFilter(Side.Sub, newValue); });

        this.WhenAnyValue(x => x.MainAmpNo)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SelectAmp(Side.Main, newValue); });
        this.WhenAnyValue(x => x.SubAmpNo)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SelectAmp(Side.Sub, newValue); });

        this.WhenAnyValue(x => x.RFGainMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMainRFGain(newValue); });
        this.WhenAnyValue(x => x.RFGainSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSubRFGain(newValue); });


        // Halved as for the sub level: a level of 10 is sent as 5.0.
        this.WhenAnyValue(x => x.SSLevelMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSSLevelMain(newValue / 2.0); });
        this.WhenAnyValue(x => x.SSLevelSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSsLevelSub(newValue / 2.0); });

        this.WhenAnyValue(x => x.KeyerState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetKeyerOn(newValue); });

        this.WhenAnyValue(x => x.SpeechProcLevel)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetProcessorLevel(newValue); });
        this.WhenAnyValue(x => x.SpeechProcState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSpeechProcessor(newValue); });
        
        this.WhenAnyValue(x => x.MicEqualizerState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMicEqualizer(newValue); });

        this.WhenAnyValue(x => x.MonitorState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.MonitorOnOff(newValue); });
        this.WhenAnyValue(x => x.MonitorLevel)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetMonitorLevel(newValue); });

        this.WhenAnyValue(x => x.PowerOutput)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetPowerOutput(newValue); });

        this.WhenAnyValue(x => x.APFWidth)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetAPFWidth(newValue); });

        this.WhenAnyValue(x => x.HeadphoneMix)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetHeadphoneMix(newValue); });
        // Sends the span's position in Model._span rather than the span itself; if the span at
        // index 3 is chosen, 3 is sent.
        this.WhenAnyValue(x => x.SSSpanMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSpan(Side.Main, Array.IndexOf(Model._span, newValue)); });
        this.WhenAnyValue(x => x.SSSpanSub)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSpan(Side.Sub, Array.IndexOf(Model._span, newValue)); });


        this.WhenAnyValue(x => x.SSModeMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSSMode(Side.Main, newValue); });
        this.WhenAnyValue(x => x.SSModeSub)
            .Throttle(ms)
            .DistinctUntilChanged()  
            .Subscribe(newValue => { Model.Radio?.SetSSMode(Side.Sub, newValue); });


        this.WhenAnyValue(x => x.SSLevelMain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSSLevelMain(newValue / 2.0); });
        this.WhenAnyValue(x => x.VoxDelay)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetVoxDelay(newValue); });
        this.WhenAnyValue(x => x.VoxGain)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetVoxGain(newValue); });

        this.WhenAnyValue(x => x.AmcOutputLevel)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetAMCLevel(newValue); });
        this.WhenAnyValue(x => x.AntiVoxLevel)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetAntiVox(newValue); });
        this.WhenAnyValue(x => x.KeyerSpeed)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetKeyerSpeed(newValue); });
        this.WhenAnyValue(x => x.KeyerPitch)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetPitch(newValue); });
        // Ant3Function is an int but the radio setter takes a string, hence ToString.
        this.WhenAnyValue(x => x.Ant3Function)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetAnt3Function(newValue.ToString()); });

        this.WhenAnyValue(x => x.CwSpot)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetCWSpot(newValue); });


        // Split is a char passed through unchanged.
        this.WhenAnyValue(x => x.Split)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetSplit(newValue); });

        this.WhenAnyValue(x => x.VoxState)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetVOX(newValue); });
        
        // TxSide is sent as a Side value.
        this.WhenAnyValue(x => x.TxSide)
            .Throttle(ms)
            .DistinctUntilChanged()
            .Subscribe(newValue => { Model.Radio?.SetTXSide(newValue); });
    }

    /// <summary>
    /// Entry point for each autoinformation message from the radio; it returns at once once Closing
    /// has set Model.IsClosing.
    /// </summary>
    public void AiMessageReceived(string s)
    {
        if (Model.IsClosing)
        {
            return;
        }
        try
        {
            Debug.Assert(Model.Radio != null, "Model.Radio != null");
            // SendCmd is cleared for the whole handling of the message and set back in the finally
            // block, even when processing throws. In a release build the assert is gone, so a null
            // Radio throws here, is logged by the catch, and the finally skips the reset.
            Model.Radio.SendCmd = false;
            
            // AutoinformationProcessor gets the message first; only a message it returns false for
            // reaches the fallback switch.
            if (!AutoinformationProcessor.Process(s))
            {
                // Looks at the first two characters; a message shorter than two characters throws
                // here and is logged by the catch instead of reaching the switch.
                string cmd = s.Substring(0, 2);
                switch (cmd)
                {
                    // An acknowledgement is ignored; any other unhandled prefix is logged as not
                    // implemented.
                    case "?;": // It's an ACK response with data in the buffer to read
                        break;
                    default :
                        MyLogger.Log().Error("AutoInformation command not implemented (1) : " + s + " ");
                        break;
                }
            }
        }
        catch (Exception exception)
        {
            MyLogger.Log().Error($"Error processing AI message : {s} {exception.Message} ");
        }
        finally
        {
            if (Model.Radio != null) Model.Radio.SendCmd = true;
        }
    }


    /// <summary>
    /// Elapsed handler for the shutdown watchdog: if Closing has not finished within 8 seconds, it
    /// logs every thread of the process and exits with code 0 so the application cannot hang on
    /// close.
    /// </summary>
    private void SureKill(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
    {
        MyLogger.Log().Error("Application failed to close cleanly");
        var currentProcess = Process.GetCurrentProcess();
        var threads = currentProcess.Threads;
        foreach (ProcessThread thread in threads)
            MyLogger.Log().Error("Running thread :" + thread.ToString());

        // Explicitly shutdown logger
        log4net.LogManager.Shutdown();
        Environment.Exit(0);
    }

    /// <summary>
    /// Never returns: it ends with Environment.Exit whether shutdown completes normally or the
    /// watchdog fires first.
    /// </summary>
    public void Closing()
    {
        MyLogger.Log().Info("Application [YaesuCAT] Closing...");
        
        Debug.Assert(Model.Config != null, "Config != null");
        // 8 seconds, the Port Timeout is 5 seconds, and we need to allow time to clean up.

        Model.IsClosing = true; // Voodoo!! This stops autoinformation processing which is probably happening
        //at the same time as the shut down. It's a thread end serialisation problem very hard to resolve.
        // This at least gets us to the point where we can stop updating from the AI commands.
        // There is some kind of resource deadlock on AI processing during shutdown
        Model.Radio?.SetAutoInformation(false);

        
        // Ports are closed before the watchdog starts, so a hang here is not covered by the
        // 8-second limit.
        Model.Radio?.ClosePorts();

        // From here the remaining steps must finish within 8 seconds or SureKill ends the process.
        var watchdog = new System.Timers.Timer(8000);
        watchdog.Elapsed += SureKill;
        watchdog.Start();

        Model.ApoTimer.Stop();
        Debug.Assert(Model.Radio != null, "Radio != null");
        Model.Radio.SetAutoInformation(false);
        // Runs inside the watchdog window, so a wait up to its 2000 ms timeout still leaves margin
        // before SureKill fires.
        Model.Radio?.Port?.SendCommand("", false,2000); // Clear any lost responses which might cause a crash
        // Stopping and closing the timer keeps SureKill from firing once shutdown has finished on
        // time.
        watchdog.Stop();
        watchdog.Close();
        MyLogger.Log().Info("Application [YaesuCAT] Terminated.");

        // Explicitly shutdown logger
        log4net.LogManager.Shutdown();
        Environment.Exit(0);
    }

    /// <summary>
    /// Sends the volume directly, skipping the throttle, and leaves AFGainMain unchanged, so the
    /// property and the radio can differ afterwards.
    /// </summary>
    public void SetMainAG(int newValue)
    {
        Model.Radio?.SetMainVolume(newValue);
    }


    /// <summary>
    /// Sets VFO A at once, bypassing the power check and throttle and without updating
    /// FrequencyMain.
    /// </summary>
    public void SetMainf(int f)
    {
        Model.Radio?.SetVFOA(f);
    }

    /// <summary>
    /// Same meter encoding as the meter pipelines: each value becomes the character '0' plus that
    /// number.
    /// </summary>
    private void SetMeters()
    {
        Model.Radio?.SetMeters((char)(48 + LeftMeter), (char)(48 + RightMeter));
    }


    private void SetSubAG(int newValue)
    {
        Model.Radio?.SetSubVolume(newValue);
    }

    /// <summary>
    /// Sets VFO B directly without updating FrequencySub or checking power state.
    /// </summary>
    public void SetSubf(int f)
    {
        Model.Radio?.SetVFOB(f);
    }

    /// <summary>
    /// Power on follows a fixed order: open ports, power the radio, enable the frequency pipelines,
    /// then request initial values and start any configured programs. Power off reverses it.
    /// </summary>
    public void TogglePower(bool powerState)
    {
        MyLogger.Log().Info("Power Switch: " + powerState);
        if (powerState)
        {
            Debug.Assert(Model.Radio != null, "Model.Radio != null");

            MyLogger.Log().Info("Opening Ports");
            Model.Radio.OpenPorts();
            MyLogger.Log().Info("Ports Opened");
            Model.Radio.PowerOn();
            // From here FrequencyMain and FrequencySub changes are forwarded to the radio; before
            // this point they are dropped.
            IsPoweredOn = true;
            MyLogger.Log().Info("Power On");
            Model.Radio.GetInitialValues();
            // The wait for all initial values runs on its own thread, so TogglePower returns
            // without blocking for them.
            new Thread(t =>
            {
                Model.AllInitialValuesReceived.WaitOne();
            }).Start();


            Debug.Assert(Model.Config != null, "Config != null");
            // Each configured program is checked and started on a thread pool thread, so slow
            // process lookups do not hold up power on.
            Model.Config.Programs.ForEach(p =>
                ThreadPool.QueueUserWorkItem(o => { 
                    // Matching is by executable name only: for a path ending in tools/logger.exe,
                    // any running process named logger counts as already running and nothing is
                    // started.
                    var path = p.Path;
                    // Check to see if the program is running
                    var exeName = Path.GetFileNameWithoutExtension(path);
                    
                    // find the process of name exename
                    var pro = Process.GetProcessesByName(exeName);
                    if (pro.Length == 0) // only run once
                    {
                        Console.WriteLine("Not running");
                        using Process process = new();
                        process.StartInfo.FileName = path;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;

                        // The using declaration disposes the Process object at the end of the
                        // block; the started program keeps running.
                        process.Start();
                    }
                    else
                    {
                        Console.WriteLine("Running");
                    }

                    // The process objects returned by the lookup are disposed whether or not a
                    // program was started.
                    foreach (var running in pro) running.Dispose();

                }));
        }
        else
        {
            Debug.Assert(Model.Radio != null, "Model.Radio != null");
            // Cleared before powering off, so frequency changes made from now on are not queued
            // for the radio.
            IsPoweredOn = false;
            Model.Radio.PowerOn(false);
            Model.Radio.ClosePorts();
        }
    }

    public void SetTx(bool b)
    {
        Model.Radio?.SetTX(b);
    }

    /// <summary>
    /// Maps a fraction of the main scope width to a frequency: start 14,000,000, span 100,000 and d
    /// 0.25 give 14,025,000. The cast truncates toward zero, and setting FrequencyMain sends the
    /// result through the throttled VFO-A pipeline.
    /// </summary>
    public void TuneFrom(double d)
    {
        var span = SSSpanMain;
        var start = SSStartFrequencyMain;
        var delta = d * span;
        var newFreq = start + (int)delta;
        FrequencyMain = newFreq;
    }

    /// <summary>
    /// Adds the scroll amount in Hz after truncation, so 2.9 adds 2 and -2.9 subtracts 2; the
    /// change reaches the radio through the FrequencyMain pipeline.
    /// </summary>
    public void Scroll(double d)
    {
        FrequencyMain += (int)d;
    }
}
