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
    private static Action<object> cb;
}
