/*
 * Plain data holders for radio menu settings, grouped by operating mode and by function. Every
 * value is a public int field that starts at zero, except DisplayConfig.MyCall, a string that
 * starts empty rather than null. ModeConfig carries the AGC, cut-filter and output fields, and the
 * SSB, AM, FM, CW, PSK and RTTY classes derive from it and add their own fields. The other classes
 * stand alone. RadioConfiguration holds one instance of every class here except ModeConfig and
 * writes parsed values into them.
 */
namespace AvaloniapelraRo.Models;

/// <summary>
/// Base for the per-mode classes. A derived instance carries these nine fields alongside its own,
/// so an instance that has never been updated reads 0 for each of them.
/// </summary>
[Serializable]
public class ModeConfig
{
	public int AGCFastDelay;
	public int AGCMidDelay;
	public int AGCSlowDelay;
	public int HCutFreq;
	public int HCutSlope;
	public int LCutFreq;
	public int LCutSlope;
	public int OutLevel;
	public int OutSelect;
}

/// <summary>
/// [Serializable] is repeated on every subclass because SerializableAttribute is not inherited. A
/// subclass added without it would not count as serializable, even though its base class is marked.
/// </summary>
[Serializable]
public class SSBConfig : ModeConfig
{
	public int ModSource;
	public int RPortGain;
	public int RPTTSelect;
	public int TXBpfSel;
}

[Serializable]
public class AMConfig : ModeConfig
{
	public int MicGain;
	public int ModSource;
	public int RPortGain;
	public int RPTTSelect;
	public int TXBpfSel;
}

/// <summary>
/// FM adds two RPTShift fields with numeric suffixes on top of the transmit fields it shares with
/// AM.
/// </summary>
[Serializable]
public class FMConfig : ModeConfig
{
	public int MicGain;
	public int ModSource;
	public int RPortGain;
	public int RPTShift28;
	public int RPTShift50;
	public int RPTTSelect;
	public int TXBpfSel;
}

/// <summary>
/// CW derives from ModeConfig but shares none of the transmit fields (ModSource, RPortGain,
/// RPTTSelect, TXBpfSel) that the voice modes add.
/// </summary>
[Serializable]
public class CWConfig : ModeConfig
{
	public int BKInDelay;
	public int BKInType;
	public int ContestNumber;
	public int CWAutoMode;
	public int CWIndicator;
	public int DecodeBW;
	public int FKeyerDotDash;
	public int FKeyerType;
	public int FreqDisplay;
	public int Memory1;
	public int Memory2;
	public int Memory3;
	public int Memory4;
	public int Memory5;
	public int NumberStyle;
	public int PCKeying;
	public int QSKDelayTime;
	public int RepeatInterval;
	public int RKeyerDotDash;
	public int RKeyerType;
	public int WaveShape;
	public int Weight;
}

/// <summary>
/// Does not derive from ModeConfig, so it has no AGC, cut or output fields of its own.
/// </summary>
[Serializable]
public class GeneralConfig
{
	public int ANT3Select;
	public int BeepLevel;
	public int CatRate;
	public int CatRTS;
	public int CatTimeout;
	public int CSDial;
	public int DecodeRXSelect;
	public int HeadphoneMix;
	public int KeyboardLanguage;
	public int MEMGroup;
	public int MicScan;
	public int MicScanResume;
	public int NBRejection;
	public int NBWidth;
	public int QMBCh;
	public int QuickSplitFreq;
	public int QuickSplitInput;
	public int RefFreqAdjust;
	public int RfSqlSelect;
	public int RS232CRate;
	public int RS232Timeout;
	public int TunerSelect;
	public int TXTimeout;
}

[Serializable]
public class PSKConfig : ModeConfig
{
	public int DataShift;
	public int MicGain;
	public int ModSouce;
	public int PSKTone;
	public int RPortGain;
	public int RPTTSelect;
	public int TXBpfSel;
}


[Serializable]
public class RTTYConfig : ModeConfig
{
	public int MarkF;
	public int PolarityRX;
	public int PolarityTX;
	public int ShiftF;
	public int ShiftPort;
}

/// <summary>
/// EncPskConfig and EncRTTYConfig stand apart from PSKConfig and RTTYConfig, so code that copies
/// one mode object does not bring these fields with it.
/// </summary>
[Serializable]
public class EncPskConfig
{
	public int DecodeAFCRange;
	public int PSKMode;
	public int PSKTXLevel;
	public int QPSKPolarityRX;
	public int QPSKPolarityTX;
}

[Serializable]
public class EncRTTYConfig
{
	public int BaudotCode;
	public int RXNewLineCode;
	public int RXUsos;
	public int TXAutoCRLF;
	public int TXDiddle;
	public int TXUsos;
}

[Serializable]
public class RXDSPConfig
{
	public int APFWidth;
	public int ContourLevel;
	public int ContourWidth;
	public int DNRLevel;
	public int IFNotchWidth;
}

[Serializable]
public class TXAudioConfig
{
	public int AMCReleaseTime;
	/// <summary>
	/// Two parallel sets of three EQ bands, each band having BWTH, FREQ and LEVEL fields. The P_
	/// prefix separates the first set from the unprefixed second set.
	/// </summary>
	public int P_PRMTRC_EQ1_BWTH;
	public int P_PRMTRC_EQ1_FREQ;
	public int P_PRMTRC_EQ1_LEVEL;
	public int P_PRMTRC_EQ2_BWTH;
	public int P_PRMTRC_EQ2_FREQ;
	public int P_PRMTRC_EQ2_LEVEL;
	public int P_PRMTRC_EQ3_BWTH;
	public int P_PRMTRC_EQ3_FREQ;
	public int P_PRMTRC_EQ3_LEVEL;
	public int PRMTRC_EQ1_BWTH;
	public int PRMTRC_EQ1_FREQ;
	public int PRMTRC_EQ1_LEVEL;
	public int PRMTRC_EQ2_BWTH;
	public int PRMTRC_EQ2_FREQ;
	public int PRMTRC_EQ2_LEVEL;
	public int PRMTRC_EQ3_BWTH;
	public int PRMTRC_EQ3_FREQ;
	public int PRMTRC_EQ3_LEVEL;
	public int ProcType;
}

[Serializable]
public class TXGeneralConfig
{
	/// <summary>
	/// C# identifiers cannot begin with a digit, so these two names start with an underscore.
	/// </summary>
	public int _50MaxPower;
	public int _70MaxPower;
	public int AMMaxPower;
	public int DataVOXGain;
	public int EmergencyFreqTX;
	public int HFMaxPower;
	public int VOXSelect;
}

[Serializable]
public class TuningConfig
{
	public int AMCHStep;
	public int CHStep;
	public int FMCHStep;
	public int MainStepsPerRev;
	public int MPVDStepsPerRev;
	public int RTTYPSKDialStep;
	public int SSBCWDialStep;
}

[Serializable]
public class DisplayConfig
{
	public int DimmerLED;
	public int DimmerTFT;
	public int FreqStyle;
	public int MousePointerSpeed;
	public string MyCall = "";
	public int MyCallTime;
	public int ScreenSaver;
	public int TFTContrast;
}

[Serializable]
public class ScopeConfig
{
	public int Disp2DSensitivity;
	public int Disp3DSensitivity;
	public int RBW;
	public int ScopeCTR;
}

[Serializable]
public class ExtDispConfig
{
	public int EXTDisplay;
	public int Pixel;
}
