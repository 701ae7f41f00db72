using System.Windows;

namespace Fentetia.Pcee.Dtpc
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
