/*
 * Describes the radio state that views bind to: frequencies, gains, modes, filters, meters and
 * keyer settings, with change notification coming from INotifyPropertyChanged. Alongside the
 * properties it adds a few command methods for power, frequency, incoming messages and shutdown.
 * Properties with internal setters can be assigned only from code in this assembly, while the rest
 * can be set by any caller.
 */
using System.ComponentModel;

namespace AvaloniapelraRo.Models;

/// <summary>
/// Because the interface extends INotifyPropertyChanged, an implementer is expected to raise
/// PropertyChanged when a value changes so that bound views refresh.
/// </summary>
public interface IRadioModel : INotifyPropertyChanged
{
    // main radio properties
    public int FreqMain { get; set; }
    public int FreqSub { get; set; } 
	public bool SubTXClarifier { get; set; } 
	public bool SubRXClarifier { get; set; } 
	public int ID { get; set; } 
	public bool MainTXClarifier { get; set; } 
	public int Mem { get; set; } 
	public bool RXMain { get; set; } 
	public bool RXSub { get; set; } 
	public bool ATUStatus { get; set; } 
	public int AFGainMain { get; set; } 
	public int AFGainSub { get; set; } 
	public bool AutoInformation { get; set; }
	public int AMCOutputLevel { get; set; } 
	public int AntiVoxLevel { get; set; } 
	public bool AutoNotchMain { get; set; } 
	public bool AutoNotchSub { get; set; } 
	public bool BreakIn { get; set; } 
	public bool BusyMain { get; set; } 
	public bool BusySub { get; set; } 
	/// <summary>
	/// FrequencyMain and FrequencySub are separate members from FreqMain and FreqSub, and nothing
	/// in the interface ties their values together.
	/// </summary>
	public int FrequencyMain { get; set; } 
	public int FrequencySub { get; set; } 
	public int SSLevelMain { get; set; }
	/// <summary>
	/// From here through MonitorState the setters are internal, so code in other assemblies can
	/// read these values through the interface but cannot assign them.
	/// </summary>
	public int MicGain { get; internal set; } 
	public int SpeechProcLevel { get; internal set; } 
	public int VFOSelected { get; internal set; } 
	public int RFGainMain { get; internal set; } 
	public int RFGainSub { get; internal set; } 
	/// <summary>
	/// Char-typed properties such as ModeMain hold a single-character code, and the interface does
	/// not restrict which characters are allowed.
	/// </summary>
	public char ModeMain { get; internal set; } 
	public char ModeSub { get; internal set; } 
	public int PowerOutput { get; internal set; } 
	public int NoiseReductionMain { get; internal set; } 
	public int NoiseReductionSub { get; internal set; } 
	public int NoiseBlankerLevel { get; internal set; } 
	public int ContourMainFreq { get; internal set; } 
	public int ContourSubFreq { get; internal set; } 
	public int ContourWidth { get; internal set; }
	public int ContourLevel { get; internal set; }
	public int MainWidth { get; internal set; }
	public int SubWidth { get; internal set; } 
	public int MainShift { get; internal set; } 
	public int SubShift { get; internal set; } 
	public int TXSide { get; internal set; } 
	public int TXState { get; internal set; } 
	public int KeyerPitch { get; internal set; } 
	public bool MainRXClarifier { get; internal set; } 
	public char TuneSource { get; internal set; } 
	public char CTCSSState { get; internal set; } 
	public char MainShiftDirection { get; internal set; } 
	public bool MainNotchState { get; internal set; } 
	public bool SubNotchState { get; internal set; } 
	public int MainNotchF { get; internal set; } 
	public int SubNotchF { get; internal set; } 
	public char AGCMain { get; internal set; } 
	public char AGCSub { get; internal set; } 
	public bool MonitorState { get; internal set; } 
	/// <summary>
	/// MonitorLevel and every property after it have public setters again, so any caller holding
	/// the interface can change them.
	/// </summary>
	public int MonitorLevel { get; set; } 
	public char MainAntNo { get; internal set; } 
	public char SubAntNo { get; internal set; } 
	public char MainAmpNo { get; set; } 
	public char SubAmpNo { get; set; } 
	public char Split { get; set; } 
	public char RoofingMain { get; set; } 
	public char RoofingSub { get; set; } 
	public int TFTLevel { get; set; } 
	public int SMeterMain { get; set; } 
	public int SMeterSub { get; set; } 
	public bool APFMain { get; set; } 
	public bool APFSub { get; set; } 
	public int APFFrequencyMain { get; set; } 
	public int APFFrequencySub { get; set; } 
	public bool CWSpot { get; set; } 
	public int MainVCT { get; set; } 
	public int SubVCT { get; set; } 
	public char LeftMeter { get; set; } 
	public char RightMeter { get; set; } 
	public int KeyerSpeed { get; set; } 
	public int VoxGain { get; set; } 
	public char Variant { get; set; } 
	public int APFWidth { get; set; } 
	public bool KeyerState { get; set; } 
	public int SSSpanMain { get; set; } 
	public int SSSpanSub { get; set; } 
	public char SSModeMain { get; set; } 
	public char SSModeSub { get; set; } 
	public int MainClarifierFrequency { get; set; } 
	public int SubClarifierFrequency { get; set; } 
	public int SSStartFrequencyMain { get; set; } 
	public int HeadphoneMix { get; set; } 
	public char MainAttNo { get; set; } 
	public int CwPitch { get; set; } 
	public int Ant3Function { get; set; } 
	void doSomething();
    

    void Closing();

    /// <summary>
    /// Its void(string) signature matches AIActionDelegate, so this method can be supplied wherever
    /// that delegate is expected.
    /// </summary>
    void AIMessageReceived(string s);

    /// <summary>
    /// SetMainf and SetSubf take the frequency as an int, the same type as FreqMain and FreqSub.
    /// </summary>
    void SetMainf(int f);

    void SetSubf(int f);

    void doSomethingElse();

    /// <summary>
    /// The caller passes the wanted power state as a bool instead of having the implementer flip
    /// its current value.
    /// </summary>
    void TogglePower(bool powerState);

    void SetMainAG(int newValue);
}
