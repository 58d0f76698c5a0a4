/*
 * Sets up shared logging and the incoming half of the pipe link, through which the other program
 * drives this window's controls. RpcServer loops forever, opening a fresh pipe instance for each
 * client and handing each connection to a JSON-RPC listener. That listener dispatches calls to a
 * ScreenRpc bound to the window. Each ScreenRpc method logs the call and changes the matching
 * control through the application dispatcher.
 */
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using AvaloniapelraRo.Models;
using log4net;
using StreamJsonRpc;
using WPFMediaKit.DirectShow.Controls;


namespace _calnoTo.Utilities;

public class MyLogger
{
  private static readonly ILog log;
  

  
  
  static MyLogger()
  {
    var configPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments),
      "IXRINOR/pelraRo/log4net.config");
    var sourcePath = System.IO.Path.Combine(System.AppContext.BaseDirectory,
      "log4net.config");
    // The copy in Documents is made only when it is absent, from the file beside the executable,
    // so an existing copy is kept as it is.
    if (!File.Exists(configPath))
    {
      try
      {
        var directory = System.IO.Path.GetDirectoryName(configPath) ?? string.Empty;
        if (!System.IO.Directory.Exists(directory))
        {
          System.IO.Directory.CreateDirectory(directory);
        }
        System.IO.File.Copy(sourcePath, configPath,true);
      }
      catch (Exception ex)
      {
        System.Console.WriteLine("Error while copying log configuration file: " + ex.Message);
        // Rethrowing from a static constructor makes every later use of MyLogger fail with a
        // TypeInitializationException.
        throw;
      }
    }
    // Watching the file means edits to it take effect while the program runs.
    log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(configPath));
    log = LogManager.GetLogger("CatsScreen");
  }

  public static ILog Log()
  {
    return log;
  }
  
  
  
}
  
public class RpcServer
{
  private readonly MainWindow _mainWindow;
  public RpcServer(MainWindow mainWindow)
  {
    _mainWindow = mainWindow;
  }
  
  public async Task StartAsync()
  {
      await NamedPipeServerAsync();
  }

  private async Task NamedPipeServerAsync()
  {
    int clientId = 0;
    Task respondTask = Task.CompletedTask;

    while (true)
    {
      MyLogger.Log().Info("Waiting for client to make a connection...");
      // A new instance on each pass lets the next client connect while earlier ones are still
      // being served.
      NamedPipeServerStream serverStream = new("CatsRPCServerReverse", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
      await serverStream.WaitForConnectionAsync();
      // Not awaited, so the loop goes back to waiting at once; ids start at 1 for the first
      // client.
      respondTask = RespondToRpcRequestsAsync(serverStream, ++clientId);
    }
  }

  private async Task RespondToRpcRequestsAsync(Stream stream, int clientId)
  {
    MyLogger.Log().Info($"Connection request #{clientId} received. Spinning off an async Task to cater to requests.");

    JsonRpc jsonRpc = JsonRpc.Attach(stream, new ScreenRpc(_mainWindow));
    
    MyLogger.Log().Info($"JSON-RPC listener attached to #{clientId}. Waiting for requests...");
    // Completion finishes when the connection closes or fails, which ends this client's task.
    await jsonRpc.Completion;
    MyLogger.Log().Info($"Connection #{clientId} terminated.");
  }
}

public class ScreenRpc : IScreenRpc
{
  private readonly MainWindow _parent;
  private static readonly log4net.ILog log = MyLogger.Log();
  public ScreenRpc(MainWindow parent)
  {
    _parent = parent;
  }
  

   public void SetSpan(char side, char span)
  {
    log.Info($"SetSpan {side} {span}");
    // Side '0' selects the main controls, and any other character selects the sub ones.
    var comboBox = side == '0' ? _parent.MainSpanComboBox : _parent.SubSpanComboBox;
    // The items are read on the UI thread, which owns them; this call arrives on a pool thread.
    Application.Current.Dispatcher.Invoke(new Action(delegate
    {
      foreach (var item in comboBox.Items)
      {
        var comboItem = (System.Windows.Controls.ComboBoxItem)item;
        // Items are matched by Tag against the span character as a string; with several matches
        // the last one wins, and with none the selection is unchanged.
        if ((string)comboItem.Tag == span.ToString())
        {
          comboBox.SelectedItem = comboItem; // Found it
        }        
      }
    }));
  }

   public void SetSSMode(char side, char mode)
   {
     log.Info($"SetSSMode {side} {mode}");
     Application.Current.Dispatcher.Invoke(new Action(delegate
     {
       var panel = side == '0' ? _parent.SsFormatMain : _parent.SsFormatSub;
       var radioButtons = panel.Children.OfType<RadioButton>();
       var radioButton = radioButtons.Where(b => ((string)b.Tag)[0] == mode);
       // First throws if no button's Tag starts with the mode character.
       radioButton.First().IsChecked = true;
     }));
   }

   public void SetLevelSlider(char side, int sliderLevel)
   {
     log.Info($"SetLevelSlider {side} {sliderLevel}");
     Application.Current.Dispatcher.Invoke(new Action(delegate
     {
       // side is only logged; the one slider is set whatever its value.
       _parent.LevelSlider.Value = sliderLevel;
     }));
   }
  
  public void SetSSMode(string s)
  {
    log.Info($"SetSSMode {s} ");
    // The string is read by position, index 2 as the side and index 4 as the mode, so "ab1cD"
    // picks the sub panel and the tag "D"; unlike the char overload, the whole Tag must equal the
    // mode.
    var mode = s.Substring(4,1);
    char side = s[2];
    var panel = side == '0' ? _parent.SsFormatMain : _parent.SsFormatSub;
    var radioButtons = panel.Children.OfType<RadioButton>();
    var button = radioButtons.Where(b =>  (string)b.Tag == mode);
    Application.Current.Dispatcher.Invoke(new Action(delegate
    {
      button.First().IsChecked = true;
    }));
  }

  
  
  public void Connected()
  {
    log.Info("Connected");
  }
}
