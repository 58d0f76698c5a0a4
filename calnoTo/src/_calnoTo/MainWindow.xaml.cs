/*
 * Hosts the capture view and the controls that drive the companion program over JSON-RPC.
 * Construction starts the incoming pipe server at once. The outgoing connection is made only when
 * the start button is clicked, after the capture device starts playing. Each control handler turns
 * a mouse or selection event into one call on the shared static proxy, and logs an error instead
 * while no connection exists.
 */
using System.IO.Pipes;
using System.Windows;
using StreamJsonRpc;
using WPFMediaKit.DirectShow.Controls;
using AvaloniapelraRo.Models;
using DirectShowLib;
using log4net;
using System.Windows.Controls;
using System.Windows.Input;

using System.Threading.Tasks;
using _calnoTo.Utilities;

namespace _calnoTo;

public partial class MainWindow : Window
{
  
  public MainWindow()
  {
    InitializeComponent();
  
    Title = "calnoTo Version " + System.Configuration.ConfigurationManager.AppSettings["version"];
    Rpc = new RpcServer(this);
    
    RpcTask = Rpc.StartAsync();
  }
  
  

  public Task RpcTask { get; set; }

  private RpcServer Rpc { get; set; }

  private readonly static log4net.ILog Log = MyLogger.Log();

  /// <summary>
  /// Static, so every window shares it; it stays null until a connection succeeds, and each handler
  /// checks it before calling.
  /// </summary>
  private static IAppRPC? _jsonRpc;
  
  
  private NamedPipeClientStream _stream;
  private async Task<bool> ConnectToServer() {
    Log.Info("Connecting to server...");
    // A second Start replaces the connection, so the old one is released first.
    (_jsonRpc as IDisposable)?.Dispose();
    _jsonRpc = null;
    _stream?.Dispose();
    _stream = new NamedPipeClientStream(".", "CatsRPCServer",PipeDirection.InOut, PipeOptions.Asynchronous); 
    // The UI thread stays free while waiting, and gives up when the companion program does not
    // open its pipe in time.
    try
    {
      // Waits at most 5000 ms; on timeout the method logs and returns false, and _jsonRpc stays
      // null.
      await _stream.ConnectAsync(5000);
    }
    catch (TimeoutException)
    {
      Log.Error("pelraRo is not running");
      return false;
    }
    // The proxy is attached only after the pipe connects, and ConnectBack is sent at once as its
    // first call.
    _jsonRpc = JsonRpc.Attach<IAppRPC>(_stream);
    _jsonRpc.ConnectBack();
    return true;
  }

 private void CameraCaptureElement_MouseDown(object sender, MouseButtonEventArgs e)
  {
    Point p =  e.GetPosition(CameraCaptureElement);
    double width = CameraCaptureElement.Width;
    // Turns the click into a fraction of the element's width, so a click at 320 on a 640-wide
    // element sends 0.5.
    double x = p.X/width;
    if (_jsonRpc != null)
    {
      _jsonRpc.TuneFrom(x);
    }
    else
    {
      Log.Error("No RPC connection");
    }
  }

 private void CameraCaptureElement_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
 {
   int step = e.Delta > 0 ? 1 : -1;
   if (_jsonRpc != null)
   {
     // Ctrl+Shift is tested first, or the single-key branches would catch it. The steps are Ctrl
     // 10, Shift 100 and both 1000, so Shift with the wheel turned down sends -100.
     if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) &&
         (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
     {
       _jsonRpc.Scroll(step * 1000);
     }
     else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
     {
       _jsonRpc.Scroll(step * 10);
     }
     else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
     {
       _jsonRpc.Scroll(step * 100);
     }
     else
     {
       _jsonRpc.Scroll(step);
     }
   }
   else
   {
     Log.Error("No RPC connection");
   }
 }

  private async void ButtonBase_OnClick(object sender, RoutedEventArgs e)
  {
    // Picks the first video input whose name matches exactly; if none matches, the element gets
    // null.
    DsDevice? capture = Array.Find(MultimediaUtil.VideoInputDevices, element => element.Name == "USB3.0 Capture");
    CameraCaptureElement.VideoCaptureDevice=capture;
    CameraCaptureElement.Play();
    await ConnectToServer();
  }

  private void LevelSlider_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
  {
    double val = LevelSlider.Value;
    // Moves one unit per notch and keeps the value within -61 to 61; at 61 a notch up gives 62,
    // which is dropped, so the slider stays at 61.
    double stepped = val + ((e.Delta > 0) ? 1.0 : -1.0);
    if (stepped is >= -61 and <= 61)
    {
      LevelSlider.Value = stepped;
    }
  }

  private void LevelSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
  {
    Log.Info($"Level changed to {e.NewValue}");
    if (_jsonRpc != null)
    {
      _jsonRpc.SetLevel(e.NewValue);
    }
    else
    {
      Log.Error("No RPC connection");
    }
  }

  private void TFTBrightnessSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
  {
    
  }

 

  private void SsModeChecked(object sender, RoutedEventArgs e)
  {
    var radioButton = (RadioButton)sender; // the button just checked
    var groupName = radioButton.GroupName;
    var tag = (string)radioButton.Tag;
    // Any group name other than SSFormatMain counts as the sub panel, 1; only the first character
    // of the button's Tag is sent.
    int panel = groupName == "SSFormatMain" ? 0 : 1;
    if (_jsonRpc != null)
    {
       _jsonRpc.SetSSMode(panel,tag[0]);
    }
    else
    {
      Log.Error("No RPC connection");
    }
  }

  private void VideoResetButton_Click(object sender, RoutedEventArgs e)
  {
    
  }

  private void SpanComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
  {
    if (_jsonRpc != null)
    {
      var comboBox = (ComboBox)sender;
      var selectedItem = (ComboBoxItem)comboBox.SelectedValue;
      var itemTag = (string)selectedItem.Tag;
      var comboTag = (string)comboBox.Tag;
      // The combo's own Tag names the side and the chosen item's Tag gives the span; an item whose
      // Tag is not an integer sends nothing.
      if (int.TryParse(itemTag, out var value))
        _jsonRpc?.SetSpan(comboTag, value);
    }
    else
    {
      Log.Error("No RPC connection");
    }
  }

  private void TXSpanComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
  {
    
  }
}
