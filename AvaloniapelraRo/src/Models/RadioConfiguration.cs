/*
 * Keeps one configuration object per settings group and routes values reported by the radio into
 * them or into the shared radio model. ProcessEXMessage reads two-digit type, menu and item fields
 * at offsets 2, 4 and 6, then a value from offset 8 up to but not including the final character.
 * Nested switches on those three numbers pick the target. SSB items 1 to 4 go to the SSB object,
 * FM menu 2 writes to the RadioModel captured at construction, and FM option item 3 goes to
 * Model.Instance. Every other combination is parsed and then dropped.
 */
using System.Diagnostics;

namespace AvaloniapelraRo.Models;

[Serializable]
public class RadioConfiguration
{
	/// <summary>
	/// The references are readonly, so these objects live as long as the configuration and only
	/// their fields change.
	/// </summary>
	private readonly AMConfig AM = new();
	private readonly CWConfig CW = new();
	private readonly DisplayConfig Display = new();
	private readonly EncPskConfig EncDecPSK = new();
	private readonly EncRTTYConfig EncDecRTTY = new();
	private readonly ExtDispConfig ExtDisp = new();
	private readonly FMConfig FM = new();
	private readonly GeneralConfig General = new();
	private readonly PSKConfig PSK = new();
	private readonly RTTYConfig RTTY = new();
	private readonly RXDSPConfig RXDSP = new();
	private readonly ScopeConfig Scope = new();
	private readonly SSBConfig SSB = new();
	private readonly TuningConfig Tuning = new();
	private readonly TXAudioConfig TXAudio = new();
	private readonly TXGeneralConfig TXGeneral = new();
	/// <summary>
	/// Taken once from the Model given to the constructor. The RX-DSP branch writes here directly
	/// rather than into the RXDSP object.
	/// </summary>
	private RadioModel _radioModel;

	public RadioConfiguration ( Model model )
	{
		_radioModel = model.RadioModel;
	}

	/// <summary>
	/// Passes the ANT3 value straight to Model.Instance. Debug.Assert only runs in debug builds and
	/// checks App.Services, not Model.Instance.
	/// </summary>
	private static void Ant3FunctionChanged ( int func )
	{
		Debug.Assert(App.Services != null, "App.Services != null");
		Model.Instance.Antenna3FunctionChanged(func);
	}
	#region Event Handlers - Export/Import

	/// <summary>
	/// Example: "EX01010312;" has length 11, so the value is Substring(8, 2) = "12". Type 1, menu
	/// 1, item 3 then sets SSB.AGCSlowDelay to 12. Non-digit type, menu or item makes int.Parse
	/// throw, and a string shorter than 9 characters makes Substring throw.
	/// </summary>
	internal void ProcessEXMessage ( string s )
	{
		Debug.Assert(App.Services != null, "App.Services != null");
		// May be null. It is only tested inside the RPTT and R.PORT cases.
		Model? model = Model.Instance;
		var type = int.Parse(s.Substring(2, 2));
		var menu = int.Parse(s.Substring(4, 2));
		var item = int.Parse(s.Substring(6, 2));
		int value;
		// An empty or non-numeric value becomes -1, which the assignments below store like any
		// other number.
		if( !int.TryParse(s.Substring(8, s.Length - 1 - 8), out value ) ) value = -1 ;
		switch (type)
		{
			case 1:		// SSB
				// Menus 1 to 4 all write items 1 to 4 into the same four SSB fields, so the last
				// message wins whichever menu it names.
				switch (menu)
				{
					// Items 5 to 14 match a case but store nothing.
					case 1:
						switch (item)
						{
							case 1:		// AGC-FAST
								SSB.AGCFastDelay = value;
								break;
							case 2:		// AGC-MID
								SSB.AGCMidDelay = value;
								break;
							case 3:		// AGC-SLOW
								SSB.AGCSlowDelay = value;
								break;
							case 4:		// LCUT FREQ
								SSB.LCutFreq = value;
								break;
							case 5:		// HCUT FREQ
								break;
							case 6:		// OUT LEVEL
								break;
							case 7:		// OUT SELECT
								break;
							case 8:		// TX BPF
								break;
							case 9:		// AUTO NOTCH
								break;
							case 10:	// HM
								break;
							case 11:	// RPTT
								if (model != null)
								{
								}
								break;
							case 12:	// R.PORT
								if (model != null)
								{
								}
								break;
							case 13:	// AGC REL
								break;
							case 14:	// SSB-TX MOD
								break;
						}
						break;
					case 2:
						switch (item)
						{
							case 1:		// AGC-FAST
								SSB.AGCFastDelay = value;
								break;
							case 2:		// AGC-MID
								SSB.AGCMidDelay = value;
								break;
							case 3:		// AGC-SLOW
								SSB.AGCSlowDelay = value;
								break;
							case 4:		// LCUT FREQ
								SSB.LCutFreq = value;
								break;
							case 5:
								break;
							case 6:
								break;
							case 7:
								break;
							case 8:
								break;
							case 9:
								break;
							case 10:
								break;
							case 11:
								break;
							case 12:
								break;
							case 13:
								break;
							case 14:
								break;
						}
						break;
					case 3:
						switch (item)
						{
							case 1:		// AGC-FAST
								SSB.AGCFastDelay = value;
								break;
							case 2:		// AGC-MID
								SSB.AGCMidDelay = value;
								break;
							case 3:		// AGC-SLOW
								SSB.AGCSlowDelay = value;
								break;
							case 4:		// LCUT FREQ
								SSB.LCutFreq = value;
								break;
							case 5:
								break;
							case 6:
								break;
							case 7:
								break;
							case 8:
								break;
							case 9:
								break;
							case 10:
								break;
							case 11:
								break;
							case 12:
								break;
							case 13:
								break;
							case 14:
								break;
						}
						break;
					case 4:
						switch (item)
						{
							case 1:		// AGC-FAST
								SSB.AGCFastDelay = value;
								break;
							case 2:		// AGC-MID
								SSB.AGCMidDelay = value;
								break;
							case 3:		// AGC-SLOW
								SSB.AGCSlowDelay = value;
								break;
							case 4:		// LCUT FREQ
								SSB.LCutFreq = value;
								break;
							case 5:
								break;
							case 6:
								break;
							case 7:
								break;
							case 8:
								break;
							case 9:
								break;
							case 10:
								break;
							case 11:
								break;
							case 12:
								break;
							case 13:
								break;
							case 14:
								break;
						}
						break;
				}
				break;
			// CW messages are accepted and ignored, as are any type values not listed.
			case 2:		// CW
				break;
			case 3:		// FM
				switch (menu)
				{
					case 1:		// OPT
						switch (item)
						{
							case 2:		// RF-SQL SELCT
								break;
							case 3:		// ANT3
								Ant3FunctionChanged(value);
								break;
						}
						break;
					case 2:		// RX-DSP
						switch (item)
						{
							case 1:		// APF width SELECT
								// Items 1 to 3 of this menu update the radio model immediately
								// instead of being kept in this configuration.
								_radioModel.APFWidth = value;
								break;
							case 2:		// CONTOUR/N.LEVEL
								_radioModel.ContourLevel = value;
								break;
							case 3:		// CONTOUR/N.WIDTH
								_radioModel.ContourWidth = value;
								break;
						}
						break;
					case 4:		// TX GENERAL
						switch (item)
						{
							case 5:		// VOX GAIN
								break;
						}
						break;
				}
				break;
			case 4:		// AM
				switch (menu)
				{
					case 1:		// MAIN
						switch (item)
						{
							case 5: 	// VOX GAIN
								break;
						}
						break;
				}
				break;
		}
	}

	#endregion
}
