/*
 * Code-behind for a WPF user control with no logic beyond its constructor, which builds its
 * XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using Fentetia.Pcee.Dtpc.MVC.Model;
using System.Windows.Media.Animation;

namespace Fentetia.Pcee.Dtpc
{
    /// <summary>
    /// Interaction logic for TopMenu.xaml
    /// </summary>
    public partial class TopMenu : UserControl
    {


        public TopMenu()
        {
            InitializeComponent();
        }
    }
}
