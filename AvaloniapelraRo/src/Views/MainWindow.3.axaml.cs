using Avalonia.Controls;
using AvaloniapelraRo.ViewModels;

namespace AvaloniapelraRo.Views
{
    public partial class MainWindow : Window
    {

    }
}
