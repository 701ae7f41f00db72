/*
 * Code-behind for a WPF user control whose constructor just builds the content declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Fentetia.Pcee.Dtpc.MVC.Model;

namespace Fentetia.Pcee.Dtpc
{
    /// <summary>
    /// Interaction logic for SystemView.xaml
    /// </summary>
    public partial class SystemView : UserControl
    {
        public SystemView()
        {
            InitializeComponent();
        }

    }
}
