using log4net.Config;
using System.Windows;

namespace _calnoTo
{
    public partial class App : Application
    {
    }
}
