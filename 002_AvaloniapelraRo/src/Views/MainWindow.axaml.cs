using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.VisualTree;
using log4net;

namespace AvaloniapelraRo.Views;

public partial class MainWindow : Window
{
    private IBrush? _savedBackground;

    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid TopGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.RadioButton MainSelected;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.RadioButton SubSelected;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Border MainRx;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainMeterGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal CatsControls.MeterControl Meter1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox DampingEnabledMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox LeftMeterComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainControlGrid1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox ModeMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox AntennaSelectorMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox MainAttenuatorComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox MainAmpComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox AgcMainComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox MainBandSelector;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox RfMainComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainFDispGridTop;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button FrequencyEntryButtonMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainFDispGrid1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal CatsControls.FrequencyDisplay FDispMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label BpDescMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox RxMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.RadioButton TxA;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainSubGrid1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainClarifierControls;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch MainRxClarifierButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch MainTxClarifierButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider MainClarifierSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainVctPanel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch MainVctEnable;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider MainVctSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainControlsGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label Label;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider VolumeMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label AfGainLabelMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider MainWidthSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label MainWidth;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider RfMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label RfGainLabelMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider MainShiftSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label MainShiftLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid MainButtonsGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch NbSwitchMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch NrMainSwitch;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch DnfSwitchMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch NotchOnMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch ContourMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch ApfOnOffMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider NoiseReductionLevelMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label NrLevelLabelMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider NotchFreqMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label NotchLabelMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label VmMainLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider VmMainLevel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider ContourMainFreqSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label ContourMainFreq;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label Label1Copy;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider SsLevelMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider ApfFrequencyMainSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label ApfMainFreqLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Border SubRx;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubMeterGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal CatsControls.MeterControl Meter2;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox DampingEnabledSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox RightMeterComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox SubAmpComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox ModeSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox AntennaSelectorSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox SubAttenuatorComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox SubBandSelector;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox RfSubComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox AgcSubComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubFDispGridTop;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal CatsControls.FrequencyDisplay FDispSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label BpDescSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox RxSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.RadioButton TxB;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button ButtonCopy;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubSubGrid1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubVctPanel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch SubVctEnable;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider SubVctSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubClarifierControls;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch SubRxClarifierButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch SubTxClarifierButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider SubClarifierSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubControlsGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label LabelCopy12;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider VolumeSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label AfGainLabelSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider SubWidthSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label SubWidth;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label LabelCopy2;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider RfSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label RfGainLabelSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider SubShiftSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label SubShiftLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubButtonsGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch NbSwitchSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch NrSubSwitch;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch DnfSwitchSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch NotchOnSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch ContourSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch ApfOnOffSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider NoiseReductionLevelSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label NrLevelLabelSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider NotchFreqSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label NotchLabelSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label VmSubLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider VmSubLevel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider ContourSubFreqSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label ContourSubFreq;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label Label1Copy1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider SsLevelSub;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider ApfFrequencySubSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label ApfSubFreqLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid RightGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch PowerSwitch;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button ShowTw;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Border ExtTune;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button ButtonMute;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button ToSdrButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button FromSdrButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button SwapVfOs;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Primitives.ToggleButton TunerStateButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button InternalTuneButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button ButtonZinMain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button CwSpotButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button ShowSpectrumButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button ShowKeyerMemoryButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button HistoryButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button DXClusterButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid ApoControls;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.TextBox ApoTimeoutBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox ApoEnabledBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.TextBox RemainingTime;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox SwrCheckBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label VLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label LQueueLength;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label LAiQueueLength;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label LfQueueLength;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button RestartButton;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SharedGrid;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubGrid1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider NoiseBlankerLevel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label NbLevel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider ContourWidthSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label ContourWidthLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider ContourLevelSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label ContourLevelLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubGrid2;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch MicEqualizerSwitch;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label Label2;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider MicGainSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label MicGain;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch ModConfigLocked;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch VoxStateCheckbox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox VoxSourceComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch ProcessorSwitch;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider SpeechProcSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label SpeechProc;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider VgSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label VgLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch BreakInCheckBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider AmcSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label AmcLevel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider AvSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label AvLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label TemperatureLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch MonitorSwitch;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider MonitorLevelSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider VoxDelaySlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label VoxDelayLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox TemperaturePollingCheckBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ToggleSwitch KeyerSwitch;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider KeyerSpeedSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label KeyerSpeedLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider PowerOutputSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label PowerOutput;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Slider CwPitchSlider;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label CwPitchLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Grid SubGrid3;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox ApfWidthComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.StackPanel SyncGroupBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.RadioButton SyncButton0;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.RadioButton SyncButton1;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button SyncButton2;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox HeadphoneMix;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.CheckBox TrueSync;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Label OffsetLabel;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.ComboBox Ant3FunctionComboBox;
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    internal Avalonia.Controls.Button OpenMacros;
    private static Action<object> cb;
}
